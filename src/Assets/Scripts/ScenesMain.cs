/*
 * Keeps the frame of the UI that stays on screen (top bar, content panel, dialog panel, bottom
 * account bar) and swaps content prefabs in and out of the content panel. Awake registers the
 * component with ScenesManager and subscribes to account and user updates, which only set dirty
 * flags. Update and LateUpdate act on those flags to refresh the labels and the VIP badge. Every
 * frame they also rebuild ScenesManager.scripts from showItem and forward OnUpdate and
 * OnLateUpdate to those scripts. switchContentItem loads or pops a ContentItem, parents it under
 * the content panel, starts its scripts and runs the slide and title tweens. When the slide tween
 * finishes, hideCachedDestoryContentItem destroys or hides the outgoing item held in
 * cachedDestoryItem. Dialogs take a separate path through switchDialogItem and destoryDialogItem,
 * and only one is tracked at a time.
 */
using System.Collections.Generic;
using System.Net;
using System.Xml.Serialization;
using Ionic.Zlib;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// <para>这个类是ScenesObserver是绑定到的ScenesMain类。</para>
/// 这个类在游戏启动或者场景切换时，用来完成初始化骨架的工作，骨架是整个场景一直显示不变的一些东西，比如说:
/// 背景图、最上部的一块长方形区域等等(见ScenesObserver的说明)。
/// 这类需要调用其它资源初始化骨架，骨架上预留了content的balance0和balance1、时间按钮和返回按钮做为内容区域。
/// </summary>
public class ScenesMain : MonoBehaviour {

	//左上角两个1x1的panel,用于显示玩家头像和玩家信息
	public GameObject mGOPanelTop;

	/// <summary>
	/// Parent of every content prefab; switchContentItem reparents each new content under it at the
	/// local origin with unit scale.
	/// </summary>
	public GameObject mGOPanelContent;

	/// <summary>
	/// Parent for dialogs; while it is null, switchDialogItem still destroys the current dialog but
	/// never shows or tracks the new one.
	/// </summary>
	public GameObject mGOPanelDialog;

	/// <summary>
	/// Dim mask behind dialogs, switched on by switchDialogItem and set by the hideBG argument of
	/// destoryDialogItem.
	/// </summary>
	public GameObject mGOPanelDialogMaskBG;

	//toast
	public GameObject mGOPanelToast;

	//封面
	public GameObject mGOPanelTopContent;
	//公告
	public GameObject mGOPanelBottomContent;
	/// <summary>
	/// Passed with the top and bottom content panels to each scene's hide and show title
	/// animations.
	/// </summary>
	public GameObject mGOPanelMarquee;
	
	/// <summary>
	/// These buttons go to ScenesManager.setupInitComponents in Awake and to the incoming scene's
	/// setup calls in setTitleContent.
	/// </summary>
	public GameObject mGOBtnHelp;
	public GameObject mGOBtnHome;
	public GameObject mGOBtnMyToy;
	public GameObject mGOBtnSetup;

	/// <summary>
	/// Frame sprites that the incoming scene configures in setTitleContent.
	/// </summary>
	public GameObject mGOSprtTopBg;
	public GameObject mGOSprtHomeLogo;
	public GameObject mGOSprtTitle;
	public GameObject mGOSprtToBgBig;
	public GameObject mGOPanelPaomadeng;
	public GameObject mGOLblPaomadeng;
	/// <summary>
	/// VIP badge, showing the "huiyuanbiaoshi" sprite when getUserVip() is above 0 and "kb"
	/// otherwise.
	/// </summary>
	public GameObject mGOSprtVip;

	public GameObject mGOLabelVipCount;

	/// <summary>
	/// Account dirty flag, true at start and set again by the account listener; Update clears it
	/// only after setupAccountInfo has run with a non-null account.
	/// </summary>
	private bool mUpdate = true;
	private ScenesManager.ContentItem mShowItem = null;
	private ScenesManager.ContentItem mDialogItem = null;

	//下面这两个变量确保了动画过程中不会重复删除(或反复显示再删除，导致一帧丢失)。
	//这个对象在发生场景切换的时候，动画完成时或者场景销毁时被delete掉
	private ScenesManager.ContentItem mCachedDestoryContentItem = null;
	//只要动画完换，就强制这个值为false, 场景销毁的时候就强制为true，下次切换场景时就可以正确的了。
	private bool mDestoryCachedItem = false;

	//在ScenesMain面板上显示的content。
	public ScenesManager.ContentItem showItem {
		get { return mShowItem;}
		set { mShowItem = value;}
	}

	//在ScenesMain面板上显示的dialog。
	public ScenesManager.ContentItem dialogItem {
		get { return mDialogItem;}
		set { mDialogItem = value;}
	}

	//切换场景时，需要把移走的场景删除	
	public ScenesManager.ContentItem cachedDestoryItem {
		get { return mCachedDestoryContentItem;}
		set { mCachedDestoryContentItem = value;}
	}
	/// <summary>
	/// When true, hideCachedDestoryContentItem destroys the cached item outright; when false it
	/// follows item.needDestory. switchContentItem sets it to true for RIGHT and to false for every
	/// other direction.
	/// </summary>
	public bool destoryCachedItem {
		get { return mDestoryCachedItem;}
		set { mDestoryCachedItem = value;}
	}


	/// <summary>
	/// 方便子类获取用户的状态
	/// 但是这个值有可能逻辑上为空是真实的账户也有可能不是真实的。 当时还是需要尽可能的通过getAccount();获取账户信息
	/// </summary>
    public Account account
    {
        get
        {
            // Returns the cached account or asks UserManager and stores the answer. A null answer
            // is not kept as a result, so the next read asks again.
            if (mAccount != null || (mAccount = UserManager.getAccount()) != null)
            {
                return mAccount;
            }

            return null;
        }
        set
        {
            mAccount = value;
        }
    }


	/// <summary>
	/// 用户相关的信息。
	/// 可以通过这个对象获取用户alert消息等系统数据。
	/// </summary>
	public User user {
		get {
			// Unlike account, this re-fetches from UserManager on every read and overwrites mUser,
			// even with null.
			if ((mUser = UserManager.getUser()) != null)
			{
				return mUser;
			}

			UserManager.getUser();
			
			return null;
		}
		}

	private Account mAccount = null;

	/// <summary>
	/// Written only by the user getter; setupAccountInfo reads mUser.figureUrl directly and relies
	/// on its earlier user reads having refreshed it.
	/// </summary>
	private User mUser = null;
    //账号金额
    public GameObject mGOTextrFigure = null;
    public GameObject mGOLblLvl = null;
    public GameObject mGOLblAccountGold = null;
    public GameObject mGOLblAccountSilver = null;

    public GameObject mGOPanelBottom = null;
    public GameObject mGOLblNickname = null;
    public GameObject mGOPanelBottomGetCoin = null;
    /// <summary>
    /// Hidden both in Start and whenever setupAccountInfo finds an account.
    /// </summary>
    public GameObject kongInfo = null;

//	这个属性别子类乱修改，子类如果想隐藏或显示这个底栏则需要调用showAccountInfoPanel()方法。
	private bool mAccountInfoShowing = true;

	/// <summary>
	/// 想在切换底栏显示与否的话调用这个方法。
	/// </summary>
	/// <value><c>true</c> if account info showing; otherwise, <c>false</c>.</value>
	public bool accountInfoShowing {
		get { return mAccountInfoShowing;}
		set { mAccountInfoShowing = value;}
	}

	private long mLastCheckTime = 0;

    /// <summary>
    /// Asynchronous request; a non-empty response is parsed as
    /// ResultTemplate&lt;List&lt;Level&gt;&gt;, and only a code of 0 stores the data through
    /// LevelManager.SetLevelList. Empty or unparsable responses are ignored.
    /// </summary>
    public  void getLevelList() {
        WeltelixAPI.MyToy.getLevelList(new RPC.Callback(
                                       (string res, WebHeaderCollection headers) =>
                                       {
                                           if (res != null && res.Length > 0)
                                           {
                                               ResultTemplate<List<Level>> result = JsonUtil.DeserializeObject<ResultTemplate<List<Level>>>(res);
                                
                                               if (result != null)
                                               {
                                                   var rt = result.code;
                                                   if (rt == 0 && rt != null)
                                                   {
                                                       LevelManager.SetLevelList(result.data);
                                                    
                                                   }
                                               }
                                           }
                                
                                       }));

    }

	void Awake()
	{
		Platform.ThirdPlatform.setApp91 ();
	    // Makes this instance reachable through ScenesManager and hands over the frame panels and
	    // buttons before any content is built in Start.
	    ScenesManager.scenesMain = this;
        ScenesManager.setupInitComponents(mGOPanelTop, mGOPanelContent, mGOPanelDialog, mGOBtnHelp, mGOBtnHome, mGOBtnMyToy, mGOBtnSetup, mGOPanelToast);
        // The account listener stores the pushed account and flags a label refresh for the next
        // Update. The user listener only flags the VIP badge for LateUpdate.
        UserManager.registUpdateAccountListener(delegate(Account account)
        {
            mAccount = account;
            mUpdate = true;
        });
         UserManager.registUpdateUserListener(delegate(User user)
         {
             mVipUpdate = true;
         }
        );
	    // Resets the badge to "kb" and places the nickname in white at x -176, its non-VIP
	    // position; Start repeats this reset.
	    NGUIUtil.setSpriteContent(mGOSprtVip, "kb");
	    mGOLblNickname.transform.localPosition = new Vector3(-176, 106, -1);
	    UILabel label = mGOLblNickname.GetComponent<UILabel>();
	    label.color = new Vector4(1, 1, 1, 1);
	}

	void Start()
	{
        // If showItem was assigned before Start, its scripts are rebuilt and started instead of
        // loading ScenesManager.home through initContentItem.
        if (showItem != null)
        {
            ScenesManager.rebuildScripts(showItem);
            foreach (ScenesBase sb in ScenesManager.scripts)
            {
                sb.OnStart();
            }
        }
        else
        {
            initContentItem();
        }

        // Background music follows the saved setting at startup only; no other method here
        // reapplies it.
        configBackgroundMusic();

        /**启动检查用户通过服务返回的系统消息的调度任务。*/
        InvokeRepeating("checkUserNewSysMessage", 300.0f, 300.0f);

        // Replaces any earlier RPC.onNetworkBad handler, so every bad-network report now shows
        // this toast.
        RPC.onNetworkBad = ()=>
            {
                ScenesManager.showToast("亲，网络不给力哦~", "xiaoxiong_2");
            };
	    NGUIUtil.setSpriteContent(mGOSprtVip, "kb");
	    mGOLblNickname.transform.localPosition = new Vector3(-176, 106, -1);
	    UILabel label = mGOLblNickname.GetComponent<UILabel>();
	    label.color = new Vector4(1, 1, 1, 1);
	    NewStyleLevelList.mShowFinished = false;
	    kongInfo.SetActiveRecursively(false);
    }

    /// <summary>
    /// Regaining focus checks for a stored system message at once instead of waiting for the next
    /// 300-second tick.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            checkUserNewSysMessage();
        }
    }

    void OnLogin()
    {
        checkUserNewSysMessage();
    }

    void configBackgroundMusic()
    {
        // Plays "ui_bg" on this GameObject when the setting is on, otherwise stops background
        // sound on it.
        if (SettingMgr.getBackgroundMusic())
        {
            AudioMgr.PlaySoundBackground(gameObject, "ui_bg");
        }
        else
        {
            AudioMgr.StopSoundBackground(gameObject);
        }
    }
	
    void Update()
    {
	    // While account is still null the flag stays set, so the refresh is retried on each frame
	    // until an account appears.
	    if (mUpdate && account!=null) {
			setupAccountInfo();
			mUpdate = false;
		}

		// The scripts list is rebuilt from the current showItem before OnUpdate is forwarded, so a
		// switch made earlier in the frame is picked up.
		ScenesManager.rebuildScripts (showItem);
		foreach (ScenesBase sb in ScenesManager.scripts) {
			sb.OnUpdate();
		}

	}
	/// <summary>
	/// Starts true so the first LateUpdate sets the badge; only the user listener sets it again.
	/// </summary>
	private bool mVipUpdate = true;

	void LateUpdate()
	{
		ScenesManager.rebuildScripts (showItem);
		foreach (ScenesBase sb in ScenesManager.scripts) {
			sb.OnLateUpdate();
		}
		// Example: with vip 2 the badge becomes "huiyuanbiaoshi" at x -165 and the nickname moves
		// to x -145 with colour (252,230,117)/255. With vip 0 the badge returns to "kb" and the
		// nickname to x -176 in white. This branch never deactivates the badge, while
		// setupAccountInfo does.
		if (mVipUpdate == true) {
			var vip = UserManager.getUserVip();
			if (vip > 0) {
				NGUIUtil.setSpriteContent(mGOSprtVip, "huiyuanbiaoshi");
				mGOSprtVip.SetActiveRecursively(true);
				mGOSprtVip.transform.localPosition = new Vector3(-165,108, -1);
				mGOLblNickname.transform.localPosition = new Vector3(-145, 106, -1);
				UILabel label = mGOLblNickname.GetComponent<UILabel>();
				label.color = new Vector4(252 / 255f, 230 / 255f, 117 / 255f, 1);
			} else {
				NGUIUtil.setSpriteContent(mGOSprtVip, "kb");
				mGOLblNickname.transform.localPosition = new Vector3(-176, 106, -1);
				UILabel label = mGOLblNickname.GetComponent<UILabel>();
				label.color = new Vector4(1, 1, 1,1);
			}
		
			mVipUpdate=false;
		}
	}

	/**初始化在下半部显示的content*/
	private void initContentItem()
	{
		// NONE creates no tween, and firstInit true leaves the bottom account bar in its current
		// state.
		switchContentItem (ScenesManager.home, ScenesManager.AnimationDirection.NONE, false, true);
	}
	
	//切换scriptsComponents后，再通过不同的动画，把显示的icontent替换掉
	private void doSwitchTitleAnimationHide(GameObject target1, GameObject target2)
	{
		// The outgoing scene's hide tween calls doSwitchTitleAnimationShow by name when it
		// finishes, passing target2 through objTag. Without an outgoing ScenesBase the show step
		// runs immediately.
		UITweener tw = null;
		if (target1 != null) {
			ScenesBase sb = target1.GetComponent<ScenesBase>();
			if (sb != null) {
				tw = sb.doHideTitleAnimation(mGOPanelTopContent, mGOPanelMarquee, mGOPanelBottomContent);
				tw.eventReceiver = gameObject;
				tw.callWhenFinished = "doSwitchTitleAnimationShow";
				tw.objTag = target2;
			}
		}
		
		if (tw == null) {
			doSwitchTitleAnimationShow(target2);
		}
	}
	/// <summary>
	/// Public because UITweener reaches it by name through callWhenFinished.
	/// </summary>
	public void doSwitchTitleAnimationShow(GameObject target2)
	{
		if (target2 != null) {
			ScenesBase sb = target2.GetComponent<ScenesBase>();
			if (sb != null) {
				// The frame widgets are configured for the new scene before its title show
				// animation starts.
				setTitleContent(target2);
				sb.doShowTitleAnimation(mGOPanelTopContent, mGOPanelMarquee, mGOPanelBottomContent);
			}
		}
	}

	//切换scriptsComponents后，再通过不同的动画，把显示的icontent替换掉
	private void doSwitchAnimation(GameObject target1, GameObject target2, ScenesManager.AnimationDirection direction)
	{
		// LEFT moves forward: the old content leaves toward x -740 and the new one enters from x
		// 740. RIGHT mirrors this. Fallback tweens last 1 second. Only the tween assigned last to
		// tw gets the finish callback: the incoming one for LEFT and the outgoing one for RIGHT.
		UITweener tw = null;
		switch (direction) {
		case ScenesManager.AnimationDirection.LEFT:
			if (target1 != null) {
			    ScenesBase sb = target1.GetComponent<ScenesBase>();
			    if (sb != null) {
					tw = sb.doHideAnimationLeftOut(target1);
				} else {
					tw = TweenPosition.Begin (target1, 1, new Vector3 (-740, 0, 0));
				}
			}
			if (target2 != null) {
				ScenesBase sb = target2.GetComponent<ScenesBase>();
				if (sb != null) {
				    tw = sb.doShowAnimationRightIn(target2);
				}else {
				    target2.transform.localPosition = new Vector3(740,0,0);
				    tw = TweenPosition.Begin (target2, 1, new Vector3 (0, 0, 0));
				}
			}
			break;
			
		case ScenesManager.AnimationDirection.RIGHT:
			if (target2 != null) {
				ScenesBase sb = target2.GetComponent<ScenesBase>();
				if (sb != null) {
					tw = sb.doShowAnimationLeftIn(target2);
				}else {
                    target2.transform.localPosition = new Vector3(-740,0,0);
					tw = TweenPosition.Begin (target2, 1, new Vector3 (0, 0, 0));
				}
			}
			if (target1 != null) {
			    ScenesBase sb = target1.GetComponent<ScenesBase>();
			    if (sb != null) {
					tw = sb.doHideAnimationRightOut(target1);
				} else {
					tw = TweenPosition.Begin (target1, 1, new Vector3 (740, 0, 0));
				}
			}
	
			break;
		// No tween is made here, so hideCachedDestoryContentItem is not scheduled for the cached
		// item.
		case ScenesManager.AnimationDirection.NONE:
		default:
			break;
		}
		

		// objTag captures cachedDestoryItem now, so the callback can still reach the outgoing item
		// if the field is cleared before the tween ends. Every ScenesBase on both objects is told
		// before the animation runs.
		if (tw != null) {
			tw.eventReceiver = gameObject;
			tw.callWhenFinished = "hideCachedDestoryContentItem";
			tw.objTag = cachedDestoryItem;
			if (target1 != null) {
				ScenesBase[] sbl = target1.GetComponents<ScenesBase>();
				if (sbl!=null) {
					foreach (ScenesBase sb in sbl) {
						sb.beforeSwitchAnimation();
					}
				}
			}
			if (target2 != null) {
				ScenesBase[] sbl = target2.GetComponents<ScenesBase>();
				if (sbl!=null) {
					foreach (ScenesBase sb in sbl) {
						sb.beforeSwitchAnimation();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Skips inactive or null items. Each scene decides for itself how to show the shared buttons,
	/// titles, backgrounds, bottom bar and marquee.
	/// </summary>
	private void setTitleContent(GameObject item)
	{
		if (item != null && item.active ) {
			ScenesBase sb = item.GetComponent<ScenesBase>();
		    
            
			if (sb != null) {
			    sb.setupBtnHelp(mGOBtnHelp);
			    sb.setupBtnHome(mGOBtnHome);
			    sb.setupBtnMyToy(mGOBtnMyToy);
			    sb.setupLabelVipCount (mGOLabelVipCount);
			    sb.setupBtnSetup (mGOBtnSetup);
			    sb.setupTopTitle(mGOSprtTitle);
			    sb.setupHomeLogo(mGOSprtHomeLogo);
			    sb.setupTopBg(mGOSprtTopBg);
				sb.setupTopBgBig (mGOSprtToBgBig);
                sb.setupBottom(mGOPanelBottom, mGOPanelBottomGetCoin);
            	sb.setupPaomadeng(mGOPanelPaomadeng);
			}
		}
	}

    private void hideCachedDestoryContentItem(object obj)
    {
        // Runs as the tween's finish callback with objTag as obj, and falls back to the field when
        // obj is null. Example: a forward switch with destoryOthers false leaves needDestory
        // false, so the old content is only deactivated and stays on the stack. A RIGHT switch
        // destroys it.
        ScenesManager.ContentItem item = ((obj == null) ? cachedDestoryItem : obj) as ScenesManager.ContentItem;
        if (item != null && item.content != null)
        {
            if (destoryCachedItem)
            {
                destoryDestoryCachedContentItem(item);
            }
            else
            {
                if (item.needDestory)
                {
                    if (item.scripts != null)
                    {
                        foreach (ScenesBase sb in item.scripts)
                        {
                            sb.OnDestory();
                        }
                    }
                    Object.Destroy(item.content);
                }
                else
                {
                    item.content.SetActiveRecursively(false);
                }
            }
        }
        // Cleared in every case, including when the item or its content was null.
        cachedDestoryItem = null;
    }

    private void destoryDestoryCachedContentItem(ScenesManager.ContentItem item)
    {
        // Only active content is destroyed, after its scripts get OnDestory; inactive content is
        // left as it is.
        if ((!(item == null) && !(item.content == null)) && item.content.active)
        {
            if (item.scripts != null)
            {
                foreach (ScenesBase sb in item.scripts)
                {
                    sb.OnDestory();
                }
            }
            Object.Destroy(item.content);
        }
    }

    /// <summary>
    /// hideBG becomes the mask's active state, so passing true keeps the mask on. switchDialogItem
    /// passes true only when a new dialog replaces the old one.
    /// </summary>
    private void destoryDialogItem(bool hideBG)
    {
        if (mGOPanelDialogMaskBG != null)
        {
            mGOPanelDialogMaskBG.SetActiveRecursively(hideBG);
        }
        if (dialogItem != null && dialogItem.content != null)
        {
            if (dialogItem.scripts != null)
            {
                foreach (ScenesBase sb in dialogItem.scripts)
                {
                    sb.OnDestory();
                }
            }
            Object.Destroy(dialogItem.content);
            // Cleared so a later switch does not destroy the same dialog again.
            dialogItem = null;
        }
    }

    public void switchContentItem(string itemName, ScenesManager.AnimationDirection direction, bool destoryOthers = false, bool firstInit = false)
    {
        // Asking for the page already shown does nothing and starts no animation.
        if (showItem != null && showItem.name != null && showItem.name.Equals(itemName))
        {
            return;
        }

        GameObject content = null;
        ScenesManager.ContentItem item = null;
        // Remembers the outgoing item before showItem is replaced, for the finish callback to
        // destroy or hide.
        cachedDestoryItem = showItem;

        switch (direction)
        {
            case ScenesManager.AnimationDirection.RIGHT:
                // RIGHT means going back: the last pushed item is popped and the itemName argument
                // is replaced by its name. An empty stack or a lost content falls back to a fresh
                // instance of ScenesManager.home.
                item = ScenesManager.popContentItem();
                if ((item == null) || (item.content == null))
                {
                    item = ScenesManager.ContentItem.getItem(ScenesManager.home);
                    content = Object.Instantiate(Resources.Load(ScenesManager.home)) as GameObject;
                    item.content = content;
                    ScenesManager.getScriptsListOf(item.content, item.scripts);
                }
                // Any exception from reactivating the popped content is discarded and the switch
                // goes on.
                try
                {
                    item.content.SetActiveRecursively(true);
                }
                catch (System.Exception) {
                }
                itemName = item.name;
                content = item.content;
                destoryCachedItem = true;
                break;

            case ScenesManager.AnimationDirection.NONE:
            case ScenesManager.AnimationDirection.LEFT:
            default:
                // Forward and NONE always build a new instance from Resources. The outgoing item
                // is pushed for a later back step unless destoryOthers is true, which marks it to
                // be destroyed when the tween ends.
                item = ScenesManager.ContentItem.getItem(itemName);
                content = Object.Instantiate(Resources.Load(itemName)) as GameObject;
                ScenesManager.getScriptsListOf(content, item.scripts);
                if (showItem != null)
                {
                    showItem.needDestory = destoryOthers;
                    if (!(destoryOthers))
                    {
                        ScenesManager.pushContentItem(showItem);
                    }
                }
                destoryCachedItem = false;
                break;
        }

        // Normalises the transform under the content panel so each prefab appears at the panel
        // origin regardless of how it was saved.
        content.transform.parent = mGOPanelContent.transform;
        content.transform.localScale = new Vector3(1, 1, 1);
        content.transform.localPosition = new Vector3(0, 0, 0);
        content.transform.localRotation = Quaternion.identity;



        ScenesBase sb1 = content.GetComponent<ScenesBase>();
        item.content = content;

        // OnStart runs on each switch, so an item popped back from the stack has its scripts
        // started again.
        if ((item != null) && (item.scripts != null))
        {
            foreach (ScenesBase sb in item.scripts)
            {
                sb.OnStart();
            }
        }

        // Both animations receive the old content before showItem is reassigned below.
        doSwitchAnimation((showItem == null) ? null : showItem.content, content, direction);
        doSwitchTitleAnimationHide((showItem == null) ? null : showItem.content, content);

        showItem = item;
        if ((!(firstInit)) && (itemName != null))
        {
            // The bottom account bar is shown only for "Prefab/NewUI/MainChoose" and hidden for
            // any other page.
            showAccountInfoPanel(itemName.Equals("Prefab/NewUI/MainChoose"));
        }

        ScenesManager.needRebuildScripts();
    }

    public void switchDialogItem(GameObject go)
    {
		//第一个条件表示已经显示了一个dialog
        if ((dialogItem != null) && (dialogItem.content != null))
        {
            // Passes true when a new dialog follows, so the mask stays on between the two.
            destoryDialogItem(!(go == null));
        }
        if (go == null)
        {
            return;
        }
        if (mGOPanelDialog != null)
        {
            if (mGOPanelDialogMaskBG != null)
            {
                mGOPanelDialogMaskBG.SetActiveRecursively(true);
            }
            UnityUtil.Visit(go, delegate(GameObject inner)
            {
                if (inner != null)
                {
                    // Puts the dialog and every object beneath it on the "models" layer.
                    inner.layer = LayerMask.NameToLayer("models");
                }
                return false;
            });
            go.transform.parent = mGOPanelDialog.transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.transform.localRotation = Quaternion.identity;
            ScenesBase sb = go.GetComponent<ScenesBase>();
            if (sb != null)
            {
                sb.OnStart();
            }
            // Tracked under the fixed name "dialog" so the next switchDialogItem or
            // destoryDialogItem can find and destroy it.
            dialogItem = ScenesManager.ContentItem.getItem("dialog");
            dialogItem.content = go;
            ScenesManager.needRebuildScripts();
        }
    }


	public void toStoreGold() {
		// A forward switch that keeps the current page on the stack, so a RIGHT switch can return
		// to it.
		switchContentItem("Prefab/NewUI/Pay", ScenesManager.AnimationDirection.LEFT, false, false);
	}

	public void showAccountInfoPanel(bool show)
	{
		// Acts only on a change of state. Showing moves the bar to y 0 and the coin panel to
		// (-78,54) in 0.5 s. Hiding moves them to y -210 in 0.5 s and y -264 in 0.7 s. The flag
		// changes even when mGOPanelBottom is null.
		if (show && !accountInfoShowing) {
			if (mGOPanelBottom != null) {
                TweenPosition.Begin (mGOPanelBottom, 0.5f, new Vector3 (0,0,0));
                TweenPosition.Begin(mGOPanelBottomGetCoin, 0.5f, new Vector3(-78,54,0));
			}
			accountInfoShowing = true;
		} else if (!show && accountInfoShowing) {
			if (mGOPanelBottom != null) {
                TweenPosition.Begin(mGOPanelBottom, 0.5f, new Vector3(0, -210, 0));
                TweenPosition.Begin(mGOPanelBottomGetCoin, 0.7f, new Vector3(-78, -264, 0));
			}
			accountInfoShowing = false;
		}
	}

    public void setupAccountInfo()
    {
        if(account!=null)
        {
            kongInfo.SetActiveRecursively(false);
            NGUIUtil.setLblContent(mGOLblNickname, user.nickname);
            // Levels are shown one-based: a stored level 0 reads "等级:1".
            NGUIUtil.setLblContent(mGOLblLvl, "等级:" + (user.level+1));
            NGUIUtil.setLblContent(mGOLblAccountGold, account.balance0 + "");
            NGUIUtil.setLblContent(mGOLblAccountSilver, account.balance1 + "");
            // The avatar loads asynchronously and is applied when the texture arrives.
            ImageCache.get(gameObject, mUser.figureUrl , delegate(Texture2D tt, object tag) {
				NGUIUtil.setTextureContent(mGOTextrFigure, tt);
            });
			var vip = UserManager.getUserVip();
			if (vip > 0) {
				mGOSprtVip.SetActiveRecursively(true);
				NGUIUtil.setSpriteContent(mGOSprtVip, "huiyuanbiaoshi");
				mGOSprtVip.transform.localPosition = new Vector3(-165, 108, -1);
				mGOLblNickname.transform.localPosition = new Vector3(-145, 106, -1);
				UILabel label = mGOLblNickname.GetComponent<UILabel>();
				label.color = new Vector4(252 / 255f, 230 / 255f, 117 / 255f, 1);
			} else {
				mGOSprtVip.SetActiveRecursively(false);
				NGUIUtil.setSpriteContent(mGOSprtVip, "kb");
				mGOLblNickname.transform.localPosition = new Vector3(-176, 106, -1);
				UILabel label = mGOLblNickname.GetComponent<UILabel>();
				label.color = new Vector4(1, 1, 1, 1);
			}
			
		}
    }

	public void onBtnHelpClick() {
		// The NewTop page opens only once TopManager has an exchange list.
		if (TopManager.getExchangeList () != null) {
			switchContentItem ("Prefab/NewUI/NewTop", ScenesManager.AnimationDirection.LEFT, false, false);
		}
	}

	public void onBtnHomeClick()  {
	    // Each script of the current page is offered the click until one returns true; this method
	    // does nothing else.
	    if (showItem != null && showItem.scripts != null)
	    {
	        foreach (ScenesBase sb in showItem.scripts)
	        {
	            if (sb.onBtnHomeClick(mGOBtnHome))
	            {
	                break;
	            }
	        }
	    }
	}

	public void onBtnMyToyClick() {
	    // The MyToyAndAward page opens only when the current page has no scripts list. If the
	    // scripts exist but none handles the click, nothing happens.
	    if (showItem.scripts!=null)
	    {
	        foreach (ScenesBase sb in showItem.scripts)
	        {
	            if (sb.onBtnMyToyClick(mGOBtnMyToy))
	            {
	                break;
	            }
	        }
	    }
	    else
	    {
	        switchContentItem("Prefab/NewUI/MyToyAndAward", ScenesManager.AnimationDirection.LEFT, false, false);
	    }
	}

	public void onBtnSetupClick() {
		//显示对话框
		GameObject go = Object.Instantiate(Resources.Load("Prefab/NewUI/SystemSetting")) as GameObject;
		ScenesManager.switchDialogItem(go);

	}

    public void toAccountInfoSetup()
    {
        GameObject go = Instantiate(Resources.Load("Prefab/NewUI/AccountInfo")) as GameObject;
        ScenesManager.switchDialogItem(go);
    }

    public void dialogBackgroundClicked()
    {
        // Forwards the mask click only to an active dialog; SendMessage does not fail when the
        // dialog has no backgroundClicked receiver.
        if ((dialogItem != null) && (dialogItem.content != null) && (dialogItem.content.active))
        {
            dialogItem.content.SendMessage("backgroundClicked", SendMessageOptions.DontRequireReceiver);
        }
    }

	/// <summary>
	/// Fills in the text before the alert is handed over as the dialog.
	/// </summary>
	private void showAlertText(string text) {
		GameObject go = Util.LoadPrefab("Prefab/NewUI/AlertText");
		if (go != null) {
			AlertText at = go.GetComponent<AlertText>();
			at.content = text;
			ScenesManager.switchDialogItem(go);
		}
	}

	public void checkUserNewSysMessage() {
		// Also runs by name from InvokeRepeating in Start, every 300 seconds after a 300-second
		// delay. An empty store, an unparsable message or a message without content shows nothing.
		var report = SettingMgr.readNewSysMessage();

		if (report == null || report.Length <= 0) {
			return;
		}

		Message msg = JsonUtil.DeserializeObject<Message>(report);

		if (msg == null || msg.content == null) {
			return;
		}

		showAlertText(msg.content);
	}

	public void set91figure(string imgPath)
	{
	    // Null or empty paths are ignored, and so are loads that return no texture.
	    if (imgPath != null && imgPath.Length > 0)
	    {
	        ImageCache.get(gameObject, imgPath, delegate(Texture2D txtr, object obj)
	        {
	            if (txtr != null)
	            {
	                NGUIUtil.setTextureContent(mGOTextrFigure, txtr);
	            }
	        });
	    }
	}

    public void kNdCPLoginNotification(string res)
    {
        if (res != null && res.Length > 0)
        {
            Result91 result2 = JsonUtil.DeserializeObject<Result91>(res);
            // Error -12 logs the player out and opens Login91 forward with destoryOthers true, so
            // the current page is destroyed rather than pushed.
            if ((result2 != null) && (result2.error == -12))
            {
                LoginControl.logout();
                string itemName = "Prefab/NewUI/Login91";
                switchContentItem(itemName, ScenesManager.AnimationDirection.LEFT, true, false);
            }
        }
    }
	public void onBtnKongClick() {
        GameObject go = Object.Instantiate(Resources.Load("Prefab/NewUI/KongCopyright")) as GameObject;
        ScenesManager.switchDialogItem(go);
	}
}

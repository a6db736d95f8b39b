/*
 * Drives one slot of a 3×3 toy shelf, with slot 4 in the centre holding the locked boss. Start
 * reads the values given through the setters. It shows the count label and the toy's mid icon,
 * dimmed when the count is zero or less, plus the boss sprite and lock for slot 4. Clicking opens
 * MyToyDialog for the slot, but only outside inner storage. If the boss slot is still locked and
 * can unlock, clicking asks the server to unlock it instead, and success runs a chain of effects.
 * The other icons tween to the centre, the lock shakes and bursts, one of each other toy is used
 * up and the owner is notified. Sibling slots are found by going three parents up and then down
 * ShelfRow/ShelfItem/MyToyItem names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static RPC;
using static WeltelixAPI;

public class MyToyItem : ScenesBase
{		
	#region MyToyItem Members
    // target
    public UnityEngine.GameObject mTarget;
    private GameObject name;
    private GameObject icon;
    private GameObject mark;
    private GameObject moneyIcon;
    private GameObject show;
    private GameObject locked;
    private GameObject light;
    private GameObject boom;
	private bool mLocked = true;
    /// <summary>
    /// Cleared at the end of Start.
    /// </summary>
    private bool mUpdate = true;
	/// <summary>
	/// Lets resetToyStorage run only once per item.
	/// </summary>
	private bool mReset = true;
	private MyToyStorage myself;
    
    private int mCount;
    private int mIndex;
    private UserLevel mUserLevel;
    private Level mLevel;
    private int mToyId;
	
	#endregion

	#region MyToyItem Public Methods

	public void setTarget (GameObject target)
	{
		mTarget = target;
	}
	
	public void setIndex (int index)
	{
		mIndex = index;
	}
	
	public void setUserLevel (UserLevel userLevel)
	{
		mUserLevel = userLevel;
	}
	
	public void setLevel(Level level)
	{
		mLevel = level;
	}
	
	public void setToyId(int toyId)
	{
        mToyId = toyId;
	}
	
	public void setCount(int count)
	{
		mCount = count;
	}
	
	public void setMyself(MyToyStorage m) {
		myself = m;
	}
		
	/// <summary>
	/// For the boss slot, a locked value of 1 means already unlocked, which matches Start showing
	/// the lock only for other values. When unlocking isn't possible yet, the dialog opens as a
	/// boss dialog anyway.
	/// </summary>
	public void OnClick()
	{		
        if (mIndex == 4) {
        	if (mUserLevel.locked.HasValue) {
				if (mUserLevel.locked.Value == 1) {
	            	showMyToyDialog(mToyId, mCount,mIndex,true);
	                return;
				}
            }
			Debug.Log("MyToyItem locked2" + mUserLevel.locked);
            if (mUserLevel.canUnlock(LevelManager.GetLevel((int)mUserLevel.levelType, (int)mUserLevel.levelNum))) {
				//解锁Boss
				WeltelixAPI.MyToy.unlockAndDropBossToy((int)mUserLevel.levelType, (int)mUserLevel.levelNum, 
					new RPC.Callback(
						delegate (String res,System.Net.WebHeaderCollection headers) {						
							// 清除锁，播放碎裂动画
							if (res != null && res.Length > 0) {					
								UnlockLevelResult result = JsonUtil.DeserializeObject<UnlockLevelResult>(res);
								if (result != null) {
									if (result.code == 0) {
										mUserLevel.locked = 1;
										// Each of the eight outer icons gets a 1 s tween toward
										// the centre icon. Only the last tween calls
										// lockDisappearAnim, so the chain starts once.
										TweenCircle tw =null;
										for (int i = 0; i < 9; i ++) {
											if (i == 4) {
												continue;
											}
											GameObject icon = getToyIconByIndex(i);
											tw = TweenCircle.Begin(icon, 1, getToyIconByIndex(4).transform.position, 200);
											tw.method = UITweener.Method.EaseOut;	
											tw.eventReceiver = this.gameObject;
										}
										if (tw != null) {
											tw.callWhenFinished = "lockDisappearAnim";
										}
										AudioMgr.PlaySoundEffect("unlock_animation", 1, 1);
									}
								}
							
								// BossDropCallBack receives the parsed result whatever its code,
								// even null, as long as the response text was non-empty.
								GameObject go=myself.getGOLevelCatcherObj();
								if(go!=null)
								{
									go.SendMessage("BossDropCallBack",result);
								}
							}
						}));
			} else {
			    showMyToyDialog(mToyId, mCount,mIndex,true);
			}
        } else {
            showMyToyDialog(mToyId, mCount,mIndex,false);
        }
	}
	
	/// <summary>
	/// Hides every outer icon, keeping only the centre boss slot.
	/// </summary>
	public void makeToysUnVisiable() {
		for (int i = 0; i < 9; i ++) {
			if (i == 4) {
				continue;
			}
			GameObject icon = getToyIconByIndex(i);
			icon.SetActiveRecursively(false);
		}
	}
	
	public void lockDisappearAnim() {
		GameObject goLock = getBossLocked();
		if (goLock != null) {
			Animation acc = goLock.GetComponent<Animation>();
			if (acc != null) {
				acc.Play("Shake-Lock-MyToy");
				acc.wrapMode = WrapMode.Loop;
				// Loops the shake animation and starts the burst 0.5 s later. With no Animation
				// component, the burst never runs.
				StartCoroutine(lockDisappear(0.5f));
			}
		}
	}
	
	public IEnumerator lockDisappear(float time) {
		yield return new WaitForSeconds(time);
		GameObject goLock = getBossLocked();
		// Hides the lock, then plays the sibling "boom" particles and sound.
		goLock.SetActiveRecursively(false);
		GameObject goBoom = goLock.transform.parent.FindChild("boom").gameObject;
		if (goBoom != null) {
			goBoom.SetActiveRecursively(true);
			ParticleSystem ps = goBoom.GetComponent<ParticleSystem>();
			ps.Play();
			AudioMgr.PlaySoundEffect("unlock_explosion", 1, 1);
		}					
		yield return new WaitForSeconds(0.5f);		
        // These indices are the clockwise server numbers, where 8 is the boss, so unlocking takes
        // one copy from each of the eight ordinary toys.
        for (int i = 0; i < 9; i ++) {
            if (i == 8) {
                continue;
            }
            mUserLevel.addToyCount(i, -1);

        }
		
		// The notice goes to the level catcher inside inner storage, and to mTarget otherwise.
		if(MyToyStorage.innerStorage)
		{
			GameObject lc=myself.getGOLevelCatcherObj();
			if(lc!=null)
			{
				lc.SendMessage("BossUnlockCallBack");
			}
		}else
		{	
			mTarget.SendMessage("BossUnlockCallBack");
		}

    }

	#endregion

	void Start ()
	{
		name = gameObject.transform.FindChild("name").gameObject;
		icon = gameObject.transform.FindChild("icon").gameObject;
		mark = gameObject.transform.FindChild("mark").gameObject;
		moneyIcon = gameObject.transform.FindChild("money_icon").gameObject;
		show = gameObject.transform.FindChild("show").gameObject;
		locked = gameObject.transform.FindChild("locked").gameObject;
		light = gameObject.transform.FindChild("light").gameObject;
		boom = gameObject.transform.FindChild("boom").gameObject;
        boom.SetActiveRecursively(false);
        // A toy id of 0 means an empty slot, which keeps its default label and icon. Otherwise the
        // label reads "x" plus the count, and the icon comes from the level's URL for this slot.
        // When that URL is empty, it is fetched through getToy.
        if (mToyId != 0) {
            NGUIUtil.setLblContent(name, "x" + mCount);
            name.transform.localPosition = new Vector3(-15, -80, 0);
            icon.transform.localPosition = new Vector3(1, 25, -1);
			string midIconUrl = getToyMidIconUrl(mIndex);
			if (midIconUrl != null && midIconUrl.Length > 0) {
				// load icon
				if (mCount <= 0) {
					ImageCache.get(this.gameObject, midIconUrl, 
						delegate(Texture2D tt, object obj) {
							// Sizes the icon from the texture's pixels, height on x and width on
							// y. The colour multiplies the texture by about 0.24 grey to dim an
							// unowned toy.
							icon.transform.localScale = new Vector3(tt.height, tt.width, 0);
							Color c = new Vector4(0.23921569f, 0.23921569f, 0.23921569f, 1.0f);
							NGUIUtil.setTextureContent(icon, tt, c);
						});
				} else {
					ImageCache.get(this.gameObject, midIconUrl, 
						delegate(Texture2D tt, object obj) {
							icon.transform.localScale = new Vector3(tt.height, tt.width, 0);
							NGUIUtil.setTextureContent(icon, tt);
						});
				}
			} else {
				getToy(mToyId);
			}
			
        }
        // load image
        if (mIndex == 4) {
			// A GOLD level shows the "boss_2" sprite; any other type shows "boss".
			if (mLevel.type.Value==Constants.LevelType.GOLD) {
            	NGUIUtil.setSpriteContent(show, "boss_2");
            	show.SetActiveRecursively(true);
			} else {
				NGUIUtil.setSpriteContent(show, "boss");
				show.SetActiveRecursively(true);
			}
			// The lock shows only when locked has a value other than 1. A null user level or null
			// locked value hides the lock and the light.
			if (mUserLevel != null && mUserLevel.locked.HasValue && mUserLevel.locked.Value != 1) {
				NGUIUtil.setSpriteContent(locked, "boss_lock");		
				locked.SetActiveRecursively(true);
			} else {
				locked.SetActiveRecursively(false);
				light.SetActiveRecursively(false);
			}
        } else {
            show.SetActiveRecursively(false);
			locked.SetActiveRecursively(false);
			light.SetActiveRecursively(false);
        }
        moneyIcon.SetActiveRecursively(false);
		mark.SetActiveRecursively(false);
        mUpdate = false;
	}

    /// <summary>
    /// Used when the level gives no icon URL. It loads the toy's midIconUrl with the same dimming
    /// rule as Start.
    /// </summary>
    private void getToy(int toyId) {
		Debug.Log("MyToyItem getToy " + toyId);
        WeltelixAPI.MyToy.getToy(toyId,
		    new RPC.Callback(
					null, 				//= null
					delegate (String res,System.Net.WebHeaderCollection headers) {						
				 		if (res != null && res.Length > 0) {				
							ResultTemplate<Toy> result = JsonUtil.DeserializeObject<ResultTemplate<Toy>>(res);
							if (result != null) {
								if (result.code == 0) {								
									Toy toy = result.data;
									if (toy != null) {
										if (mCount <= 0) {
										    ImageCache.get(this.gameObject, toy.midIconUrl, 
										        delegate(Texture2D tt, object obj) {
										            icon.transform.localScale = new Vector3(tt.height, tt.width, 0);
										            Color c = new Vector4(0.23921569f, 0.23921569f, 0.23921569f, 1.0f);
										            NGUIUtil.setTextureContent(icon, tt, c);
										        });
										} else {
										    ImageCache.get(this.gameObject, toy.midIconUrl, 
										        delegate(Texture2D tt, object obj) {
										            icon.transform.localScale = new Vector3(tt.height, tt.width, 0);
										            NGUIUtil.setTextureContent(icon, tt);
										        });
										}
									}
								}
							}
						}
					}));
		
    }
    
    
    // get boss locked go
    public GameObject getBossLocked() {
        // Fixed path to slot 4's "locked" child, the same object getToyChildIndex(4, "locked")
        // reaches.
        GameObject goRow = gameObject.transform.parent.parent.parent.FindChild("ShelfRow1").gameObject;
        GameObject goItem = goRow.transform.FindChild("ShelfItem2").gameObject;
        GameObject goToy = goItem.transform.FindChild("MyToyItem4").gameObject;
        GameObject goLock = goToy.transform.FindChild("locked").gameObject;
        return goLock;
    }

    public GameObject getToyIconByIndex(int index) {
        return getToyChildIndex(index, "icon");
    }
    
    public GameObject getToyNameByIndex(int index) {
        return getToyChildIndex(index, "name");
    }
    
    /// <summary>
    /// Row digit is index / 3 and item digit is index % 3 + 1. Index 5 gives
    /// ShelfRow1/ShelfItem3/MyToyItem5. Indices outside 0–8 leave both names without a digit, so no
    /// matching child is found.
    /// </summary>
    private GameObject getToyChildIndex(int index, string name) {
        string strRow = (string) "ShelfRow";
		string strItem = (string) "ShelfItem";
		if (index == 0 || index == 1 || index == 2) {
            strRow += "0";
		}
        if (index == 3 || index == 4 || index == 5) {
            strRow += "1";
        }
        if (index == 6 || index == 7 || index == 8) {
            strRow += "2";
        }
        if (index == 0 || index == 3 || index == 6) {
            strItem += "1";
        }
        if (index == 1 || index == 4 || index == 7) {
            strItem += "2";
        }
        if (index == 2 || index == 5 || index == 8) {
            strItem += "3";
        }
        GameObject goRow = gameObject.transform.parent.parent.parent.FindChild(strRow).gameObject;
        GameObject goItem = goRow.transform.FindChild(strItem).gameObject;
        GameObject goToy = goItem.transform.FindChild("MyToyItem" + index).gameObject;
        GameObject goIcon = goToy.transform.FindChild(name).gameObject;
        return goIcon;
    }
    
    /// <summary>
    /// Uses the same clockwise numbering as getClockwiseIndex: slot 3 reads toy7, 5 reads toy3 and
    /// 4 reads toy8. Other indices return null.
    /// </summary>
    private string getToyMidIconUrl(int index) {
        string midIconUrl = null;
        switch(index) {
            case 0://土著
                midIconUrl = mLevel.toy0MidIconUrl;
                break;
            case 1://饿刹女
                midIconUrl = mLevel.toy1MidIconUrl;
                break;
            case 2://猛犸
                midIconUrl = mLevel.toy2MidIconUrl;
                break;
            case 3://扇呼
                midIconUrl = mLevel.toy7MidIconUrl;
                break;
            case 4://Boss
                midIconUrl = mLevel.toy8MidIconUrl;
                break;
            case 5://海獠
                midIconUrl = mLevel.toy3MidIconUrl;
                break;
            case 6://雪狸咆
                midIconUrl = mLevel.toy6MidIconUrl;
                break;
            case 7://金卢
                midIconUrl = mLevel.toy5MidIconUrl;
                break;
            case 8://薄士
                midIconUrl = mLevel.toy4MidIconUrl;
                break;                
        }
        return midIconUrl;
    }
	
	public void showMyToyDialog(int toyId, int count, int index,bool isBoss)
	{
		// Does nothing inside inner storage. The boss flag is set only when true and otherwise
		// stays at the dialog's default.
		if(!MyToyStorage.innerStorage)
		{
			GameObject prefab= (GameObject)Instantiate(Resources.Load("Prefab/NewUI/MyToyDialog"));
			MyToyDialog dialog=prefab.GetComponent<MyToyDialog>();
			dialog.setTarget(mTarget);
			dialog.setToyId(toyId);
			dialog.setCount(count);
			dialog.setIndex(index);
			dialog.setUserLevel(mUserLevel);
			if(isBoss)
			{
				dialog.setBoss(true);
			}
			showDialog(prefab);
		}
	}
    
    /// <summary>
    /// For each outer slot, takes "x" and "X" off the label, subtracts one and floors the result at
    /// zero, then writes it back with "X". "x3" becomes "X2", and "x1" or unparsable text becomes
    /// "X0". Each icon also moves to a fixed position.
    /// </summary>
    public void resetToyStorage() {
        if (mReset) {
            for (int i = 0; i < 9; i ++) {
                if (i == 4) {
                    continue;
                }
                GameObject nameGo = getToyNameByIndex(i);
                string nameStr = NGUIUtil.getLabelValue(nameGo);
                string numStr = nameStr.Replace("X", string.Empty).Replace("x", string.Empty);
                int num = 1;
                int.TryParse(numStr, out num);
                num -= 1;
                if (num <= 0) {
                    NGUIUtil.setLblContent(nameGo, "X" + 0);
                } else {
                    NGUIUtil.setLblContent(nameGo, "X" + num);
                }
                
                GameObject iconGo = getToyIconByIndex(i);
                iconGo.transform.localPosition = new Vector3(-4.2f, 11.7f, 1f);
            }
            mReset = false;
        }
    }
}

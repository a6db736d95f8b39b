/*
 * Shows one award: its picture, text, diamond price and up to eight required toys, each with its
 * owned count against the required minimum. The award comes from the static mAwardToy, which
 * Update polls until it is set and then hands to initUi. initUi fills the eight per-slot flags and
 * mExchangeCount, and initRewardButton turns them into mExchange and the button sprites. The
 * buttons then follow three paths: exchange() trades toys when every required slot is met,
 * payAward() buys the award with diamonds, and otherwise the award is saved in PlayerPrefs as the
 * favourite target. Each network path has its own busy flag, so a second tap is ignored while a
 * request is pending.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Net;
using JsonFx.Json;

/// <summary>
/// 奖品兑换组件
/// </summary>
public class AwardExchange2 : MonoBehaviour
{

    //奖品小娃娃id
    public static int awardToyId;

    //奖品id
    public static int awardCycleId;

    //奖品对象
    public static TeldalinAwardToy mAwardToy;

    //是否可兑换
    public bool mExchange = false;

    //用户是否有葫芦账户
    public bool mUserAccount = false;

    //是否填写电话号码
    public bool isPhoneNum = false;

    //是否填写地址
    public bool isUserAddr = false;

    public bool mFinalExchange = false;

    //是否可以直接兑换
    public bool mExchange0 = false;
    /// <summary>
    /// Per-slot results written by initUi: slot N is true when its owned count reaches its minimum.
    /// canExchangeAward reads them in index order.
    /// </summary>
    public bool mExchange1 = false;
    public bool mExchange2 = false;
    public bool mExchange3 = false;
    public bool mExchange4 = false;
    public bool mExchange5 = false;
    public bool mExchange6 = false;
    public bool mExchange7 = false;

    //奖品图
    public GameObject award;

    //奖品名称
    public GameObject name;

    //奖品介绍
    public GameObject desc;

    //兑换按钮
    public GameObject exchangeButton;

    /// <summary>
    /// Switched to "target_award" when this award is the stored favourite; otherwise
    /// initRewardButton leaves it as it is.
    /// </summary>
    public GameObject titleSprite;

    /// <summary>
    /// Shows mAwardToy.awardExchangeDiamond, the diamond price that toyAwardExchange checks against
    /// the balance.
    /// </summary>
    public GameObject priceLabel;

    /// <summary>
    /// Receive each required toy's icon texture once ImageCache has loaded it; setIconColor decides
    /// between the normal and the tinted look.
    /// </summary>
    public GameObject toyIcon0;
    public GameObject toyIcon1;
    public GameObject toyIcon2;
    public GameObject toyIcon3;
    public GameObject toyIcon4;
    public GameObject toyIcon5;
    public GameObject toyIcon6;
    public GameObject toyIcon7;

    /// <summary>
    /// Show "owned/min" text for each slot, with the owned part in red while it is below the
    /// minimum.
    /// </summary>
    public GameObject toyLabel0;
    public GameObject toyLabel1;
    public GameObject toyLabel2;
    public GameObject toyLabel3;
    public GameObject toyLabel4;
    public GameObject toyLabel5;
    public GameObject toyLabel6;
    public GameObject toyLabel7;

    /// <summary>
    /// Hidden together by initSuo at Start and made visible one by one by setIconColor for toys
    /// above the user's level.
    /// </summary>
    public GameObject suo0;
    public GameObject suo1;
    public GameObject suo2;
    public GameObject suo3;
    public GameObject suo4;
    public GameObject suo5;
    public GameObject suo6;
    public GameObject suo7;

    /// <summary>
    /// Filled by setIconColor with the level text for locked toys only.
    /// </summary>
    public GameObject toyLevel0;
    public GameObject toyLevel1;
    public GameObject toyLevel2;
    public GameObject toyLevel3;
    public GameObject toyLevel4;
    public GameObject toyLevel5;
    public GameObject toyLevel6;
    public GameObject toyLevel7;

    //兑换成功
    public bool mUpdate = true;

    //兑换成功
    public bool mExchangeAward = true;

    /// <summary>
    /// Busy flag for toyMap: it is cleared before loadUserToyMap and set back on both success and
    /// failure, so repeated taps send one request.
    /// </summary>
    public bool mMapToy = true;

    /// <summary>
    /// The field initializer runs once, when the component is created, so later level changes do
    /// not reach the lock and label checks.
    /// </summary>
    private int userLevel  =  (int)UserManager.getUserLevel();

    /// <summary>
    /// Busy flag for payAward; each response branch and each dialog button set it back to true.
    /// </summary>
    private bool mPayAward = true;

    /// <summary>
    /// Counts the slots whose minimum is set and non-zero. canExchangeAward uses it to decide how
    /// many leading mExchange flags must all be true.
    /// </summary>
    private int mExchangeCount = 0;

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, so the first showing sends the
    /// phone and detail requests from both methods.
    /// </summary>
    void Start()
    {
        AudioMgr.configSceneButtonSound();
        getPhoneNum();
        getUserdetail();
        initSuo();

        Debug.Log("AwardExchange2 Start");
        showNewGuide();
    }

    void Update()
    {
        // Rendering waits until mAwardToy is assigned, then runs once. OnEnable, or a successful
        // exchange, sets mUpdate again to redraw.
        if (mUpdate)
        {
            if (mAwardToy != null)
            {
                initUi();
                mUpdate = false;
            }
        }
    }

    void OnEnable()
    {
        // Re-showing the panel resets the redraw and exchange flags and fetches the mailing info
        // again. The lock overlays are not reset here, because initSuo runs only in Start.
        mUpdate = true;
        mExchangeAward = true;
        getPhoneNum();
        getUserdetail();
    }

    // 兑换奖品
    private void exchange()
    {
        Debug.Log("AwardExchange2 mExchange:" + mExchange + " , mExchangeCount:" + mExchangeCount);
        if (mExchange)
        {
            if (mExchangeAward)
            {
                // Cleared before the request so repeated taps do nothing. The success dialog
                // buttons, the error branches and the failure callback set it back to true.
                mExchangeAward = false;
                // Both flags come from the asynchronous getPhoneNum and getUserdetail requests.
                // Until their replies arrive the user is sent to the setup panel, even if the info
                // has been filled in.
                if (isUserAddr && isPhoneNum)
                {
                    WeltelixAPI.Award.exchangeAward(mAwardToy.id, new RPC.Callback(
                        //请求开始
                        delegate()
                        {
                            Loading2.show();
                        }, 
                        //请求成功
                        delegate(string res, WebHeaderCollection headers)
                        {
                            Debug.Log("AwardExchange2 exchange :" + res);
                            if (res != null && res.Length > 0)
                            {
                                ResultTemplate<TeldalinAwardToy> result = JsonUtil.DeserializeObject<ResultTemplate<TeldalinAwardToy>>(res);
                                if (result != null && result.data != null)
                                {
                                    if (result.code == 0)
                                    {
                                        // The server's updated award replaces the static copy, and
                                        // mUpdate makes Update run initUi again so the counts and
                                        // buttons match.
                                        mAwardToy = result.data;
                                        mUpdate = true;
                                        Loading2.dismiss();
                                        // 弹出兑换成功提示框
                                        AlertDialog2.showFirework("Little Bear-01", "恭喜您！得到奖品\n点击'我的奖品'查看发奖", "prize-button", 
                                        delegate()
                                        {
                                             mExchangeAward = true;
                                            myAward();
                                        },
                                        delegate()
                                        {
                                            mExchangeAward = true;
                                        });
                                    }
                                    else
                                    {
                                        mExchangeAward = true;
                                        Loading2.dismiss();
                                        // The same toast is shown for a non-zero code, for missing
                                        // data and for an empty reply; none of these cases tells
                                        // them apart.
                                        ScenesManager.showToast(gameObject, "请检查娃娃的数量是否足够\n或在网络好的时候再试～", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
                                    }
                                }else{
                                    mExchangeAward = true;
                                    Loading2.dismiss();
                                    ScenesManager.showToast(gameObject, "请检查娃娃的数量是否足够\n或在网络好的时候再试～", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
                                }
                            }
                            else
                            {
                                mExchangeAward = true;
                                Loading2.dismiss();
                                ScenesManager.showToast(gameObject, "请检查娃娃的数量是否足够\n或在网络好的时候再试～", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
                            }
                        }, 
                        delegate(string msg)
                        {
                            mExchangeAward = true;
                            Loading2.dismiss();
                        }
                    ));
                }
                else
                {
                    AlertDialog2.show("Little Bear-02", "您还没填写奖品邮寄信息\n没法收到奖品哦", "xianzaitianxie", delegate()
                    {
                        // Opens the Setup2 panel with showTab set to 1 before it loads.
                        Setup2.showTab = 1;
                        ScenesManager2.showPanel("Prefab/NewUI2/Setup2");
                    });
                }
            }
        }
        else
        {
            // The stored favourite id defaults to -1 when none has been saved. The three cases
            // are: none saved, so store this award at once; a different one saved, so ask through
            // FavoritesDialog first; the same award saved, so nothing happens.
            int awardId = PlayerPrefs.GetInt(TeldalinAwardToy.favorites,-1);
            if (awardId == -1)
            {
                // The sprites are switched before favoritesAward writes the id, so the screen
                // matches what initRewardButton would draw for a favourite that cannot be
                // exchanged yet.
                NGUIUtil.setSpriteContent(titleSprite, "target_award");
                NGUIUtil.setSpriteContent(exchangeButton, "reward2");
                favoritesAward();
            }else if(awardId != mAwardToy.id){
                AlertDialog2.show("Prefab/NewUI2/FavoritesDialog",
                    delegate(){
                        NGUIUtil.setSpriteContent(titleSprite, "target_award");
                        NGUIUtil.setSpriteContent(exchangeButton, "reward2");
                        favoritesAward();
                    });
            }
        }
    }

    // 返回
    private void back()
    {
        ScenesManager2.goBack();
    }

    // 我的奖品
    private void myAward()
    {
        // On code 0 with data, the order list is handed to AwardManager before the AwardMySelf
        // panel opens, and the guide is closed first. Any other reply leaves the screen unchanged.
        WeltelixAPI.PropShop.getExchangeOrderList(0, 1000, new RPC.Callback(null,
            delegate (string res, WebHeaderCollection headers) {
                Debug.Log(" AwardExchange2 getExchangeOrderList:" + res);
                if (res != null && res.Length > 0)
                {
                    ResultTemplate<List<GoodItem>> goodItemList = JsonUtil.DeserializeObject<ResultTemplate<List<GoodItem>>>(res);
                    if (goodItemList != null)
                    {
                        if (goodItemList.code == 0 && goodItemList.data != null)
                        {
                            hideNewGuide();
                            AwardManager.setExchangeAwardList(goodItemList.data);
                            ScenesManager2.showPanel("Prefab/NewUI2/AwardMySelf");
                        }
                    }
                }
            },
            delegate (string msg)
            {
                Loading2.dismiss();
            }
        ));
    }

    // 地图
    private void toyMap()
    {
        if (mMapToy) 
        {
            mMapToy = false;
            Loading2.show();
            // Loading2 is dismissed and mMapToy reset before the reply is parsed, so an unparsable
            // reply still frees the button.
            WeltelixAPI.Award.loadUserToyMap(new RPC.Callback(null, delegate(string res, WebHeaderCollection headers)
                {
                    Debug.Log("AwardExchange2 toyMap:" + res);
                    mMapToy = true;
                    Loading2.dismiss();
                    if (res != null && res.Length > 0)
                    {
                        ResultTemplate<List<Toy>> toyList = JsonUtil.DeserializeObject<ResultTemplate<List<Toy>>>(res);
                        if (toyList != null)
                        {
                            if (toyList.code == 0)
                            {
                                hideNewGuide();
                                // The toy list is stored in AwardManager before AwardToyMap is
                                // shown.
                                AwardManager.setUserToyList(toyList.data);
                                ScenesManager2.showPanel("Prefab/NewUI2/AwardToyMap");
                            }
                        }
                    }
                }, delegate(string msg)
                {
                    mMapToy = true;
                    Loading2.dismiss();
                }
            ));
        }
    }

    // 兑换
    private void toyAwardExchange()
    {
        // Buys with diamonds instead of toys. Example: price 50 and balance0 30 shows the
        // get-diamond dialog, while balance0 80 goes on to payAward. A null balance is treated as
        // too low.
        long diamond = mAwardToy.awardExchangeDiamond;
        Account account = UserManager.getAccount();
        if (account.balance0 == null || diamond > account.balance0)
        {
			AlertDialog2.showByPath("Prefab/NewUI2/GetZuanshiDialog");
        }
        else
        {
            payAward();
        }
    }

    /// <summary>
    /// 购买奖品
    /// </summary>
    private void payAward()
    {
        if (mPayAward) {
            mPayAward = false;
            Loading2.show();
            // Sends mAwardToy.good to the store. Only a reply with code 0 changes the client
            // state.
            WeltelixAPI.Store.payAward(mAwardToy.good, new RPC.Callback(null,
                delegate(string res, WebHeaderCollection headers) {
                    Debug.Log("payAward :" + res);
                    if(res != null && res.Length > 0)
                    {
                        Result result = JsonUtil.DeserializeObject<Result>(res);
                        if( result!=null ){
                            if(result.code == 0){
                                Loading2.dismiss();
                                Account account = UserManager.getAccount();
                                long price = mAwardToy.awardExchangeDiamond;
                                // The cached account balance is lowered locally by the price after
                                // the server confirms, so the screen can show the new value
                                // without fetching the account again. Example: 80 minus 50 leaves
                                // 30.
                                account.balance0 = account.balance0 - price;
                                NGUIUtil.setLblContent(priceLabel, string.Empty + mAwardToy.awardExchangeDiamond); 
                                AlertDialog2.showFirework("Little Bear-01", "恭喜您！得到奖品\n点击'我的奖品'查看发奖", "prize-button",
                                delegate () {
                                    mPayAward = true;
                                    myAward();
                                },
                                delegate (){
                                    mPayAward = true;
                                });
                            }
                            else { mPayAward = true; Loading2.dismiss(); }
                        }
                        else { mPayAward = true; Loading2.dismiss(); }
                    }
                    else { mPayAward = true; Loading2.dismiss(); }
                   
                }, 
                delegate (string msg)
                {
                    mPayAward = true;
                    Loading2.dismiss();
                }
            ));
        }
    }

	//隐藏引导界面
	private void hideNewGuide()
	{
		// Acts only while the fourth guide step is pending: it marks that step as shown and closes
		// the guide dialog, so it is safe to call on every navigation.
		if (NewGuide2.shouldShow ("AwardExchange", "AwardExchange4")) {
			NewGuide2.hadShown ("AwardExchange", "AwardExchange4");
			ScenesManager2.dismissDialog ();
		}
	}

    //初始化ui界面
    private void initUi()
    {
        // Resetting the counter and all eight flags first keeps a redraw from adding to the
        // previous totals.
        mExchangeCount = 0;
        mExchange0 = mExchange1 = mExchange2 = mExchange3 = mExchange4 = mExchange5 = mExchange6 = mExchange7 = false;
        Account account = UserManager.getAccount();
        NGUIUtil.setLblContent(priceLabel, mAwardToy.awardExchangeDiamond + string.Empty); 
        if(name != null && desc != null){
            NGUIUtil.setLblContent(name, mAwardToy.awardGoodName);
            NGUIUtil.setLblContent(desc, mAwardToy.awardGoodDesc);
        }

        // The award picture is fetched through ImageCache, and the texture is set in the callback
        // once the image is available.
        if(mAwardToy.awardDescUrl != null && mAwardToy.awardDescUrl.Length > 0)
        {
            ImageCache.get(gameObject, mAwardToy.awardDescUrl,
                (Texture2D tt, object obj) =>
                {
                    NGUIUtil.setTextureContent(award, tt);
                }
            );
        }

        //初始化小娃娃按钮显示
        if(mAwardToy.min0 != null && mAwardToy.min0.Value != 0){
            long toyCount0 = mAwardToy.nowToy0==null?0:mAwardToy.nowToy0.Value;
            if( mAwardToy.nowToy0 != null ){
                if(mAwardToy.nowToy0.Value >= mAwardToy.min0.Value){//超过最小值
                    mExchange0 = true;
                }
            }
            Debug.Log((mAwardToy.nowToy0 == null?0:mAwardToy.nowToy0.Value) +","+ mAwardToy.min0.Value);
            setLabelColor(toyLabel0, mAwardToy.awardToy0, (int)toyCount0, (int)mAwardToy.min0.Value);
            mExchangeCount++;
        }
        if(mAwardToy.min1 != null && mAwardToy.min1.Value != 0){
            long toyCount1 = mAwardToy.nowToy1==null?0:mAwardToy.nowToy1.Value;
            if( mAwardToy.nowToy1 != null ){
                if(mAwardToy.nowToy1.Value >= mAwardToy.min1.Value){//超过最小值
                    mExchange1 = true;
                }
            }
            Debug.Log((mAwardToy.nowToy1 == null?0:mAwardToy.nowToy1.Value) +","+ mAwardToy.min1.Value);
            setLabelColor(toyLabel1, mAwardToy.awardToy1, (int)toyCount1, (int)mAwardToy.min1.Value);
            mExchangeCount++;
        }
        if(mAwardToy.min2 != null && mAwardToy.min2.Value != 0){
            long toyCount2 = mAwardToy.nowToy2==null?0:mAwardToy.nowToy2.Value;
            if( mAwardToy.nowToy2 != null ){
                if(mAwardToy.nowToy2.Value >= mAwardToy.min2.Value){//超过最小值
                    mExchange2 = true;
                }
            }
            Debug.Log((mAwardToy.nowToy2 == null?0:mAwardToy.nowToy2.Value) +","+ mAwardToy.min2.Value);
            setLabelColor(toyLabel2, mAwardToy.awardToy2, (int)toyCount2, (int)mAwardToy.min2.Value);
            mExchangeCount++;
        }
        if(mAwardToy.min3 != null && mAwardToy.min3.Value != 0){
            long toyCount3 = mAwardToy.nowToy3==null?0:mAwardToy.nowToy3.Value;
            if( mAwardToy.nowToy3 != null ){
                if(mAwardToy.nowToy3.Value >= mAwardToy.min3.Value){//超过最小值
                    mExchange3 = true;
                }
            }
            Debug.Log((mAwardToy.nowToy3 == null?0:mAwardToy.nowToy3.Value) +","+ mAwardToy.min3.Value);
            setLabelColor(toyLabel3, mAwardToy.awardToy3, (int)toyCount3, (int)mAwardToy.min3.Value);
            mExchangeCount++;
        }
        if(mAwardToy.min4 != null && mAwardToy.min4.Value != 0){
            long toyCount4 = mAwardToy.nowToy4==null?0:mAwardToy.nowToy4.Value;
            if( mAwardToy.nowToy4 != null ){
                if(mAwardToy.nowToy4.Value >= mAwardToy.min4.Value){//超过最小值
                    mExchange4 = true;
                }
            }
            Debug.Log((mAwardToy.nowToy4 == null?0:mAwardToy.nowToy4.Value) +","+ mAwardToy.min4.Value);
            setLabelColor(toyLabel4, mAwardToy.awardToy4, (int)toyCount4, (int)mAwardToy.min4.Value);
            mExchangeCount++;
        }
        if(mAwardToy.min5 != null && mAwardToy.min5.Value != 0){
            long toyCount5 = mAwardToy.nowToy5 == null?0:mAwardToy.nowToy5.Value;
            if( mAwardToy.nowToy5 != null ){
                if(mAwardToy.nowToy5.Value >= mAwardToy.min5.Value){//超过最小值
                    mExchange5 = true;
                }
            }
            Debug.Log((mAwardToy.nowToy5 == null?0:mAwardToy.nowToy5.Value) +","+ mAwardToy.min5.Value);
            setLabelColor(toyLabel5, mAwardToy.awardToy5, (int)toyCount5, (int)mAwardToy.min5.Value);
            mExchangeCount++;
        }
        if(mAwardToy.min6 != null && mAwardToy.min6.Value != 0){
            long toyCount6 = mAwardToy.nowToy6 == null?0:mAwardToy.nowToy6.Value;
            if( mAwardToy.nowToy6 != null ){
                if(mAwardToy.nowToy6.Value >= mAwardToy.min6.Value){//超过最小值
                    mExchange6 = true;
                }
            }
            Debug.Log((mAwardToy.nowToy6 == null?0:mAwardToy.nowToy6.Value) +","+ mAwardToy.min6.Value);
            setLabelColor(toyLabel6, mAwardToy.awardToy6, (int)toyCount6, (int)mAwardToy.min6.Value);
            mExchangeCount++;
        }
        if(mAwardToy.min7 != null && mAwardToy.min7.Value != 0){
            long toyCount7 = mAwardToy.nowToy7 == null?0:mAwardToy.nowToy7.Value;
            if( mAwardToy.nowToy7 != null ){
                if(mAwardToy.nowToy7.Value >= mAwardToy.min7.Value){//超过最小值
                    mExchange7 = true;
                }
            }
            Debug.Log((mAwardToy.nowToy7 == null?0:mAwardToy.nowToy7.Value) +","+ mAwardToy.min7.Value);
            setLabelColor(toyLabel7, mAwardToy.awardToy7, (int)toyCount7, (int)mAwardToy.min7.Value);
            mExchangeCount++;
        }

        //初始化小娃娃显示
        if(mAwardToy.awardToy0 != null && mAwardToy.awardToy0.midIconUrl != null){
            ImageCache.get(gameObject, mAwardToy.awardToy0.midIconUrl,
                (Texture2D tt, object obj) =>
                {
                    setIconColor(toyIcon0, suo0, tt, mAwardToy.awardToy0, toyLevel0);
                }
            );
        }
        if(mAwardToy.awardToy1 != null && mAwardToy.awardToy1.midIconUrl != null){
            ImageCache.get(gameObject, mAwardToy.awardToy1.midIconUrl,
                (Texture2D tt, object obj) =>
                {
                    setIconColor(toyIcon1, suo1, tt, mAwardToy.awardToy1, toyLevel1);
                }
            );
        }

        if(mAwardToy.awardToy2 != null && mAwardToy.awardToy2.midIconUrl != null){
            ImageCache.get(gameObject, mAwardToy.awardToy2.midIconUrl,
                (Texture2D tt, object obj) =>
                {
                    setIconColor(toyIcon2, suo2, tt, mAwardToy.awardToy2, toyLevel2);
                }
            );
        }

        if(mAwardToy.awardToy3 != null && mAwardToy.awardToy3.midIconUrl != null){
            ImageCache.get(gameObject, mAwardToy.awardToy3.midIconUrl,
                (Texture2D tt, object obj) =>
                {
                    setIconColor(toyIcon3, suo3, tt, mAwardToy.awardToy3, toyLevel3);
                }
            );
        }

        if(mAwardToy.awardToy4 != null && mAwardToy.awardToy4.midIconUrl != null){
            ImageCache.get(gameObject, mAwardToy.awardToy4.midIconUrl,
                (Texture2D tt, object obj) =>
                {
                    setIconColor(toyIcon4, suo4, tt, mAwardToy.awardToy4, toyLevel4);
                }
            );
        }

        if(mAwardToy.awardToy5 != null && mAwardToy.awardToy5.midIconUrl != null){
            ImageCache.get(gameObject, mAwardToy.awardToy5.midIconUrl,
                (Texture2D tt, object obj) =>
                {
                    setIconColor(toyIcon5, suo5, tt, mAwardToy.awardToy5, toyLevel5);
                }
            );
        }

        if(mAwardToy.awardToy6 != null && mAwardToy.awardToy6.midIconUrl != null){
            ImageCache.get(gameObject, mAwardToy.awardToy6.midIconUrl,
                (Texture2D tt, object obj) =>
                {
                    setIconColor(toyIcon6, suo6, tt, mAwardToy.awardToy6, toyLevel6);
                }
            );
        }

        if(mAwardToy.awardToy7 != null && mAwardToy.awardToy7.midIconUrl != null){
            ImageCache.get(gameObject, mAwardToy.awardToy7.midIconUrl,
                (Texture2D tt, object obj) =>
                {
                    setIconColor(toyIcon7, suo7, tt, mAwardToy.awardToy7, toyLevel7);
                }
            );
        }
        // Runs last because it needs mExchangeCount and every slot flag to be final.
        initRewardButton();
    }

    /// <summary>
    /// 设置文本颜色
    /// </summary>
    private void setLabelColor(GameObject name, Toy toy, int count, int min)
    {
        // In every branch the text depends only on count versus min. The "[FF0000]…[-]" wrapper is
        // NGUI colour markup that colours only the owned count. Example: count 2, min 5 gives
        // "[FF0000]2[-]/5", and count 5, min 5 gives "5/5".
        if (toy.toyLevel != null)
        {
            if (toy.toyLevel <= userLevel)
            {
                if (count < min)
                {
                    NGUIUtil.setLblContent(name, "[FF0000]"+count+"[-]/" + min);
                }
                else if (count >= min)
                {
                    NGUIUtil.setLblContent(name, count +"/"+ min);
                }
            }
            else
            {
                if (count < min)
                {
                    NGUIUtil.setLblContent(name, "[FF0000]" + count + "[-]/" + min);
                }
                else
                {
                    NGUIUtil.setLblContent(name, count + "/" + min);
                }
            }
        }
        else
        {
            if (count < min)
            {
                NGUIUtil.setLblContent(name, "[FF0000]" + count + "[-]/" + min);
            }
            else
            {
                NGUIUtil.setLblContent(name, count + "/" + min);
            }
        }    
    }

    //初始化按钮显示
    private void initRewardButton()
    {
        // The favourite id in PlayerPrefs picks the title and button sprites. Example: favourite
        // matches and exchangeable gives "reward"; favourite matches and not exchangeable gives
        // "reward2"; not the favourite and exchangeable gives "reward"; otherwise
        // "set_target_award".
        int awardId = PlayerPrefs.GetInt(TeldalinAwardToy.favorites, -1);
        Debug.Log("id:" + awardId + ", mAwardToy id : " + mAwardToy.id);
        mExchange = canExchangeAward();
        if (awardId == mAwardToy.id)
        {
            NGUIUtil.setSpriteContent(titleSprite, "target_award");
            if (mExchange)
            {
                NGUIUtil.setSpriteContent(exchangeButton, "reward");
            }
            else
            {
                NGUIUtil.setSpriteContent(exchangeButton, "reward2");
            }
        } else if (mExchange)
        {
            NGUIUtil.setSpriteContent(exchangeButton, "reward");
        } else
        {
            NGUIUtil.setSpriteContent(exchangeButton, "set_target_award");
        }
    }

    /// <summary>
    /// 设置图标颜色
    /// </summary>
    /// <param name="tt">图标</param>
    /// <param name="toy">图标信息</param>
    /// <param name="toyLevel">图标等级</param>
    private void setIconColor(GameObject icon, GameObject suo, Texture2D tt, Toy toy, GameObject toyLevel)
    {
        // A toy is unlocked only when its level is known and at most userLevel. Otherwise the
        // level text, the lock overlay and the tinted texture are shown. The text shows one more
        // than the toy's level, or "Lv1" when the level is null; for example a level of 3 shows
        // "Lv4".
        if (toy.toyLevel != null && toy.toyLevel <= userLevel)
        {
            NGUIUtil.setTextureContent(icon, tt);
        }
        else
        {
            NGUIUtil.setLblContent(toyLevel, "Lv" + (toy.toyLevel == null ? 1 : toy.toyLevel + 1));
            suo.SetActiveRecursively(true);
            NGUIUtil.setSpriteContent(suo, "suo_1");
            NGUIUtil.setTextureContent(icon, tt, new Vector4(0.6509804f, 0.6509804f, 0.6509804f, 1f));
        }
    }


    //初始化锁
    private void initSuo()
    {
        // All eight lock overlays start hidden, and only setIconColor turns individual ones back
        // on.
        suo0.SetActiveRecursively(false);
        suo1.SetActiveRecursively(false);
        suo2.SetActiveRecursively(false);
        suo3.SetActiveRecursively(false);
        suo4.SetActiveRecursively(false);
        suo5.SetActiveRecursively(false);
        suo6.SetActiveRecursively(false);
        suo7.SetActiveRecursively(false);
    }

    /// <summary>
    /// 是否可以兑换奖品
    /// </summary>
    private bool canExchangeAward()
    {
        // Only the first mExchangeCount flags are checked, in index order, and all of them must be
        // true. Example: a count of 2 returns mExchange0 && mExchange1. A count of 0, or anything
        // above 8, returns false.
        if (mExchangeCount == 0)
        {
            return false;
        }
        else if (mExchangeCount == 1)
        {
            return mExchange0;
        }
        else if (mExchangeCount == 2)
        {
            return mExchange0 && mExchange1;
        }
        else if (mExchangeCount == 3)
        {
            return mExchange0 && mExchange1 && mExchange2;
        }
        else if (mExchangeCount == 4)
        {
            return mExchange0 && mExchange1 && mExchange2 && mExchange3;
        }
        else if (mExchangeCount == 5)
        {
            return mExchange0 && mExchange1 && mExchange2 && mExchange3 && mExchange4;
        }
        else if (mExchangeCount == 6)
        {
            return mExchange0 && mExchange1 && mExchange2 && mExchange3 && mExchange4 && mExchange5;
        }
        else if (mExchangeCount == 7)
        {
            return mExchange0 && mExchange1 && mExchange2 && mExchange3 && mExchange4 && mExchange5 && mExchange6;
        }
        else if (mExchangeCount == 8)
        {
            return mExchange0 && mExchange1 && mExchange2 && mExchange3 && mExchange4 && mExchange5 && mExchange6 && mExchange7;
        }
        return false;
    }

    //获取手机号
    public void getPhoneNum()
    {
        // The failure callback is null and nothing resets isPhoneNum, so a failed call keeps the
        // previous value.
        WeltelixAPI.User.getPhoneNum(new RPC.Callback(null, delegate (string res, WebHeaderCollection headers)
            {
                Debug.Log("getPhoneNum:" + res);
                if (res != null && res.Length > 0)
                {
                    GetPhoneNumResult result = JsonUtil.DeserializeObject<GetPhoneNumResult>(res);
                    if (result != null)
                    {
                        if (result.code == 0 && result.data != null && result.data.phone != null && isPhone(result.data.phone))
                        {
                            isPhoneNum = true;
                        }
                    }
                }
            }, null
        ));
    }

    //获取用户详情
    public void getUserdetail()
    {
        // Requires a non-empty name and address in the detail reply before isUserAddr becomes
        // true; the phone is checked separately by getPhoneNum.
        WeltelixAPI.User.getUserDetail(new RPC.Callback(null, delegate (string res, WebHeaderCollection headers)
            {
                Debug.Log("getUserDetail:" + res);
                if (res != null && res.Length > 0)
                {
                    ResultTemplate<UserDetail> result = JsonUtil.DeserializeObject<ResultTemplate<UserDetail>>(res);
                    if (result != null)
                    {
                        if (result.code == 0)
                        {
                            UserDetail userDetail = result.data;
                            if (userDetail != null)
                            {
                                if (userDetail!= null && userDetail.name !=null && userDetail.name.Length >0 
                                && userDetail.addr != null && userDetail.addr.Length > 0)
                                {
                                    isUserAddr = true;
                                }
                            }
                        }
                    }
                }
            }, null
        ));
    }

    /// <summary> 
    /// 判断是否为11位手机号码
    /// </summary>
    public bool isPhone(string str)
    {
        // Null or empty input returns false before the regex runs. The pattern accepts exactly 11
        // digits: a 1, then a digit from 3 to 9, then nine more digits.
        if (str == null || str.Length == 0)
        {
            return false;
        }
        return System.Text.RegularExpressions.Regex.IsMatch(str, @"^1[3-9][0-9]{9}$");
    }  

    /// <summary>
    /// 查看新手引导
    /// </summary>
    public void showNewGuide()
    {
        // The guide prefab loads if any of the four AwardExchange steps is still pending.
        // hideNewGuide later closes it and marks the fourth step as done.
        if (NewGuide2.shouldShow ("AwardExchange", "AwardExchange1") || NewGuide2.shouldShow ("AwardExchange", "AwardExchange2") || 
            NewGuide2.shouldShow ("AwardExchange", "AwardExchange3") || NewGuide2.shouldShow ("AwardExchange", "AwardExchange4")) {
			GameObject view = Util.LoadPrefab("Prefab/NewGuide2/AwardExchangeGuide2");
			if (view != null)
			{
				ScenesManager2.showDialog(view, false);
			}
		}
	}

    //设置收藏奖品
    public  void favoritesAward()
    {                           
        // Stores the award id under the TeldalinAwardToy.favorites key, which exchange and
        // initRewardButton read back with -1 as the default. Save writes it to disk at once.
        PlayerPrefs.SetInt(TeldalinAwardToy.favorites, mAwardToy.id);
        PlayerPrefs.Save();
    }
}

/*
 * Shows a shelf with one of three tabs: silver-level toys, gold-level toys, or exchanged goods.
 * Each tab highlights its own button, replaces the ShelfGrid child with a fresh prefab instance
 * and fills it through an adapter. Level tabs filter userLvls, which comes from the LevelManager
 * callback or from OnUpdate. The goods tab fetches its list from the server. Three flags gate the
 * tab loaders: a loader runs only while its flag is true and clears that flag at once. After the
 * grid is built, either immediately or when its slide-in tween ends, the flags are reset so the
 * shown tab stays blocked and the other two are enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyToyAndAward : ScenesBase
{
    /// <summary>
    /// Prefab used for every shelf cell, by both LevelAdapter and GoodsAdapter.
    /// </summary>
    public const string TOY_ITEM = "Prefab/NewUI/ShelfItem";

    public GameObject silverButtonObj;
    public GameObject goldButtonObj;
    public GameObject awardButtonObj;
    /// <summary>
    /// The level loaders iterate this list directly, so it must be non-null before any of them run.
    /// </summary>
    private List<UserLevel> mUserLevel;

    /// <summary>
    /// Shared scratch list for whichever level tab is built. Each loader clears it first, and the
    /// LevelAdapter keeps a reference to this same instance.
    /// </summary>
    private List<UserLevel> levelItemList = new List<UserLevel>();
    private List<GoodItem> mGoodItems = new List<GoodItem>();
    /// <summary>
    /// Tab gates: after any grid is built, the shown tab's flag is false and the other two are
    /// true.
    /// </summary>
    private bool mUpdateSilver = true;
    private bool mUpdateGold = true;
    private bool mUpdateAward = true;


    /// <summary>
    /// Checked on every frame until a user level list is available, after which loadFirstGird runs
    /// once.
    /// </summary>
    private bool mUpdate = true;

    public List<UserLevel> userLvls
    {
        get { return mUserLevel; }
        set { mUserLevel = value; }
    }
    override public void OnStart()
    {
        // Shows a guide toast for the my_level key, using the text SettingMgr.guide hands back to
        // this callback.
        SettingMgr.guide("my_level", delegate(string guide) {

            ScenesBase.showToast(guide, 5, "xiaoxiong");

        }); //引导显示


        //button sound
        AudioMgr.configSceneButtonSound();

        //load user_level
        LevelManager.updateUserLevel(
            delegate(List<UserLevel> lvls)
            {
                // This callback may arrive after OnUpdate has already read
                // LevelManager.getUserLevelList(). The first grid is not rebuilt when it fires,
                // but later tab loads use the new list.
                userLvls = lvls;
            });

        mUpdate = true;

        Debug.Log("MyToyAndAward OnStart"); 
    }

    override public void OnUpdate()
    {
        if (mUpdate)
        {
            // The assignment inside the condition caches the manager's list if the callback has
            // not delivered one yet. A null from both leaves mUpdate set, so the check runs again
            // next frame.
            if (userLvls != null || (userLvls = LevelManager.getUserLevelList()) != null)
            {
                loadFirstGird();
                Debug.Log("MyToyAndAward OnUpdate"); 
                mUpdate = false;
            }
        }
    }

    //==============================================================
    #region 设置标题的图片
    override public bool setupTopTitle(GameObject btn) //设置标题的图片
    {
        NGUIUtil.setSpriteContent(btn, "my_toy_title");
        btn.SetActiveRecursively(true);
        return true;
    }
    #endregion

    #region 加载序进第一次进入界面时加载
    /// <summary>
    /// Builds the silver tab on entry, with no slide-in and no mUpdateSilver check. An entry is
    /// listed when it is non-null, of SILVER type, its Level is found with status 0, and the user's
    /// level is at least its levelNum. For example, a user at level 4 sees silver levels 1 to 4 but
    /// not 5. Building with flag false leaves silver blocked and gold and award enabled.
    /// </summary>
    public void loadFirstGird() //加载序进第一次进入界面时加载
    {
        int userLevelNum = UserManager.getUser().level;

        levelItemList.Clear();
        // The active tab's button gets btn_small_bg and the other two get kb; each loader repeats
        // this pattern for its own tab.
        NGUIUtil.setSpriteContent(silverButtonObj, "btn_small_bg");
        NGUIUtil.setSpriteContent(goldButtonObj, "kb");
        NGUIUtil.setSpriteContent(awardButtonObj, "kb");

        foreach (var ul in userLvls)
        {
            if (ul != null)
            {


                if (ul.levelType == Constants.LevelType.SILVER)
                {
                    var level = LevelManager.GetLevel(ul.levelType.Value, ul.levelNum.Value);
                    if (level != null)
                    {
                        if (level.status == 0)
                        {
                            if (ul.levelNum.HasValue && userLevelNum >= ul.levelNum)
                            {
                                levelItemList.Add(ul);
                            }
                        }
                    }
                }
            }
        }
        // Both branches build the grid, so an empty result still replaces the old shelf; only the
        // empty case adds a toast.
        if (levelItemList.Count > 0)
        {
            setupUserLvlListSilver(levelItemList, false);
        }
        else
        {
            setupUserLvlListSilver(levelItemList, false);
            showToast("暂无银币娃娃", "xiaoxiong");
        }
    }
    #endregion
    //==============================================================
    #region 加载银币娃娃
    public void loadSilverToy() //显示银币娃娃
    {
        // Uses the same filter as loadFirstGird, but is gated by mUpdateSilver, which is cleared
        // at once so repeated presses do nothing. A non-empty list slides in, and the other tabs
        // are re-enabled only when the tween ends. An empty list is built without animation and
        // sets the flags at once.
        if (mUpdateSilver)
        {
            mUpdateSilver = false;
            int userLevelNum = UserManager.getUser().level;

            levelItemList.Clear();
            NGUIUtil.setSpriteContent(silverButtonObj, "btn_small_bg");
            NGUIUtil.setSpriteContent(goldButtonObj, "kb");
            NGUIUtil.setSpriteContent(awardButtonObj, "kb");

            foreach (var ul in userLvls)
            {
                if (ul != null)
                {


                    if (ul.levelType == Constants.LevelType.SILVER)
                    {
                        var level = LevelManager.GetLevel(ul.levelType.Value, ul.levelNum.Value);
                        if (level != null)
                        {
                            if (level.status == 0)
                            {
                                if (ul.levelNum.HasValue && userLevelNum >= ul.levelNum)
                                {
                                    levelItemList.Add(ul);
                                }
                            }
                        }
                    }
                }
            }
            if (levelItemList.Count > 0)
            {
                setupUserLvlListSilver(levelItemList, true);
            }
            else
            {
                setupUserLvlListSilver(levelItemList, false);
                showToast("暂无闯关娃娃", "xiaoxiong_2");
            }
        }


    }
    #endregion
    //==============================================================
    #region 加载金币列表
    public void loadGoldToy()
    {
        // Gated like the silver tab, but lists GOLD entries with status 0 that also hold at least
        // one toy.
        if (mUpdateGold)
        {
            mUpdateGold = false;
            int userLevelNum = UserManager.getUser().level;

            levelItemList.Clear();
            NGUIUtil.setSpriteContent(silverButtonObj, "kb");
            NGUIUtil.setSpriteContent(goldButtonObj, "btn_small_bg");
            NGUIUtil.setSpriteContent(awardButtonObj, "kb");

            foreach (var ul in userLvls)
            {
                if (ul != null)
                {

                    if (ul.levelType == Constants.LevelType.GOLD)
                    {
                        var level = LevelManager.GetLevel(ul.levelType.Value, ul.levelNum.Value);
                        if (level != null)
                        {
                            if (level.status == 0)
                            {
                                //1.级别判断
                                if (ul.levelNum.HasValue && userLevelNum >= ul.levelNum)
                                {

                                }
                                else//1.1.超级别判断
                                {
                                    // An entry within the user's level passes this step. One above
                                    // it passes only if it has a positive createDate or, lacking
                                    // one, has locked equal to 1. Example: user level 3, levelNum
                                    // 5, no createDate, locked 1 and cnt2 of 2 is listed; with
                                    // locked 0 or null it is skipped.
                                    if (!ul.createDate.HasValue || ul.createDate.Value <= 0) //1.1.1.无数据则认定为上锁
                                    {
                                        if (!ul.locked.HasValue) continue;
                                        if (ul.locked.Value != 1) continue;
                                    }
                                }

                                //2.娃娃个数判断
                                if (hasToyByUserLevel(ul))
                                {
                                    levelItemList.Add(ul);
                                }
                            }
                        }
                    }

                }
            }
            if (levelItemList.Count > 0)
            {
                setupUserLvlListGold(levelItemList, true);
            }
            else
            {
                setupUserLvlListGold(levelItemList, false);
                showToast("在奖品娃娃机中夹到娃娃会显示在这里哦～", "xiaoxiong_2");
            }
        }
    }
    #endregion

    //==============================================================
    #region 判断是否有娃娃
    private bool hasToyByUserLevel(UserLevel ul)
    {
        // Sums the nine slot counts, counting null as 0, and reports whether the total is above
        // zero. Example: cnt0 null, cnt3 1 and the rest 0 gives a total of 1, so the result is
        // true.
        int cnt0 = ul.cnt0 == null ? 0 : ul.cnt0.Value;
        int cnt1 = ul.cnt1 == null ? 0 : ul.cnt1.Value;
        int cnt2 = ul.cnt2 == null ? 0 : ul.cnt2.Value;
        int cnt3 = ul.cnt3 == null ? 0 : ul.cnt3.Value;
        int cnt4 = ul.cnt4 == null ? 0 : ul.cnt4.Value;
        int cnt5 = ul.cnt5 == null ? 0 : ul.cnt5.Value;
        int cnt6 = ul.cnt6 == null ? 0 : ul.cnt6.Value;
        int cnt7 = ul.cnt7 == null ? 0 : ul.cnt7.Value;
        int cnt8 = ul.cnt8 == null ? 0 : ul.cnt8.Value;

        int total = cnt0 + cnt1 + cnt2 + cnt3 + cnt4 + cnt5 + cnt6 + cnt7 + cnt8;

        return total > 0 ? true : false;
    }
    #endregion
    //==============================================================
    #region 显示兑换列表
    public void loadAward()//显示兑换列表
    {
        // Only switches the button sprites and starts the request; the grid and flags change in
        // the response handler. If the reply brings no data, the old shelf stays and mUpdateAward
        // stays false until another tab's build sets it back.
        if (mUpdateAward)
        {
            mUpdateAward = false;

            NGUIUtil.setSpriteContent(silverButtonObj, "kb");
            NGUIUtil.setSpriteContent(goldButtonObj, "kb");
            NGUIUtil.setSpriteContent(awardButtonObj, "btn_small_bg");

            getGoodListItem();
        }
    }
    #endregion

    //================================================================
    #region 加载展示银币
    private void setupUserLvlListSilver(List<UserLevel> list, bool flag)
    {
        // Destroy takes effect at the end of the frame, so the old and new grids briefly coexist
        // under the same name.
        var grid = this.gameObject.transform.FindChild("ShelfGrid");
        if (grid != null)
            Destroy(grid.gameObject);

        GameObject gameObj = Instantiate(Resources.Load("Prefab/NewUI/ShelfGrid")) as GameObject;

        // Lists of more than 9 items get a UIDraggablePanel, and zeroing its x and z scale limits
        // dragging to the y axis. Nine or fewer items stay static.
        if (list != null && list.Count > 9)
        {
            var ddp = gameObj.AddComponent<UIDraggablePanel>();
            ddp.scale.x = 0;
            ddp.scale.z = 0;
        }

        if (flag)
        {
            // When the tween finishes, NGUI calls restoreSivlerUpdate on this object by name, so
            // this string must match that method's name.
            UITweener ut = showToyAnimationRightIn(gameObj, 1f);
            ut.eventReceiver = this.gameObject;
            ut.objTag = gameObj;
            ut.callWhenFinished = "restoreSivlerUpdate";
        }
        else
        {
            // Without animation the flags are set at once, to the same values restoreSivlerUpdate
            // would set.
            mUpdateSilver = false; mUpdateGold = true; mUpdateAward = true;
        }
        
        gameObj.name = "ShelfGrid";
        gameObj.transform.parent = this.gameObject.transform;
        gameObj.transform.localPosition = new Vector3(0, -20, 0);
        gameObj.transform.localScale = new Vector3(1, 1, 1);

        var grg = gameObj.AddComponent<ShelfGrid>();
        grg.setTop(-65);


        LevelAdapter adapter = new LevelAdapter();
        adapter.setList(list);
        grg.setAdapter(adapter);
        grg.OnUpdate();

    }

    /// <summary>
    /// Leaves silver blocked and gold and award enabled.
    /// </summary>
    public void restoreSivlerUpdate()//恢复状态
    {
        mUpdateSilver = false; mUpdateGold = true; mUpdateAward = true;
    }
    #endregion

    /// <summary>
    /// Snaps target to the origin and slides it to x = 800 over one second. On completion it calls
    /// destroyPanel, passing target as the tag.
    /// </summary>
    public void doHideAnimationPanel(GameObject target)
    {

        target.transform.localPosition = new Vector3(0, 0, 0);
        UITweener ut = TweenPosition.Begin(target, 1f, new Vector3(800, 0, 0));
        ut.eventReceiver = this.gameObject;
        ut.objTag = target;
        ut.callWhenFinished = "destroyPanel";
    }
    public void destroyPanel(System.Object tag)
    {
        GameObject gameObj = (GameObject)tag;
    }
    //================================================================
    #region 加载展示金币
    private void setupUserLvlListGold(List<UserLevel> list, bool flag) //加载赢取的金币
    {
        // Builds the gold shelf the same way as the silver one; only the flag state it leaves
        // differs. Gold is blocked and silver and award are enabled, either when restoreGoldUpdate
        // runs at tween end or at once without animation.
        var grid = this.gameObject.transform.FindChild("ShelfGrid");
        if (grid != null)
            Destroy(grid.gameObject);

        GameObject gameObj = Instantiate(Resources.Load("Prefab/NewUI/ShelfGrid")) as GameObject;

        //remove draggable at small list
        if (list != null && list.Count > 9)
        {
            
            var ddp = gameObj.AddComponent<UIDraggablePanel>();
            ddp.scale.x = 0;
            ddp.scale.z = 0;
        }

        if (flag)
        {
            UITweener ut = showToyAnimationRightIn(gameObj, 1f);
            ut.eventReceiver = this.gameObject;
            ut.objTag = gameObj;
            ut.callWhenFinished = "restoreGoldUpdate";
        }
        else
        {
            mUpdateSilver = true; mUpdateGold = false; mUpdateAward = true;
        }
        gameObj.name = "ShelfGrid";
        gameObj.transform.parent = this.gameObject.transform;
        gameObj.transform.localPosition = new Vector3(0, -20, 0);
        gameObj.transform.localScale = new Vector3(1, 1, 1);

        var grg = gameObj.AddComponent<ShelfGrid>();
        grg.setTop(-65);

        LevelAdapter adapter = new LevelAdapter();
        adapter.setList(list);
        grg.setAdapter(adapter);
        grg.OnUpdate();
    }

    public void restoreGoldUpdate()//恢复状态
    {
        mUpdateSilver = true; mUpdateGold = false; mUpdateAward = true;
    }
    #endregion
    
    //================================================================
    #region 从右边飞入动画
    public UITweener showToyAnimationRightIn(GameObject target, float time)
    {
        // Places target 740 units to the right at the shelf's y of -20 and tweens it to (0, -20,
        // 0) over time seconds with a steep ease-out. The caller attaches the completion callback
        // to the returned tween.
        target.transform.localPosition = new Vector3(740, -20, 0);
        TweenPosition tp = TweenPosition.Begin(target, time, new Vector3(0, -20, 0));
        tp.method = UITweener.Method.EaseOut;
        tp.steeperCurves = true;
        
        return tp;
    }
    #endregion
    //================================================================
    #region 显示兑换记录
    public void getGoodListItem() //获取列表
    {
        // Cleared before the request, so mGoodItems holds only the latest reply's data.
        mGoodItems.Clear();

        // Only a non-empty reply with code 0 and non-null data rebuilds the grid; any other reply
        // leaves the screen unchanged.
        WeltelixAPI.PropShop.getExchangeOrderList(0, 1000, new RPC.Callback(
        null,
        delegate(string res, System.Net.WebHeaderCollection headers)
        {
            Debug.Log("getGoodListItem:" + res);

            if (res != null && res.Length > 0)
            {
                var obj = JsonUtil.DeserializeObject<ResultTemplate<List<GoodItem>>>(res);
                if (obj != null)
                {
                    if ((obj.code.HasValue && obj.code.Value == 0) && obj.data != null)
                    {
                        mGoodItems.AddRange(obj.data);

                        if (mGoodItems.Count > 0)
                        {
                            // A non-empty list slides in; an empty one is built without animation
                            // and shows a toast.
                            setupGoodItemList(mGoodItems,true);
                        }
                        else {
                            setupGoodItemList(mGoodItems, false);
                            showToast("使用奖品娃娃BOSS兑换的奖品会显示在这里哦～","xiaoxiong");
                        }
                    }
                }
            }

        }));
    }


    /// <summary>
    /// Builds the award shelf like the level shelves, but with GoodsAdapter and with no objTag on
    /// the tween. Leaves award blocked and silver and gold enabled, either at tween end or at once.
    /// </summary>
    private void setupGoodItemList(List<GoodItem> list,bool flag)//加载兑换的奖品
    {
        var grid = this.gameObject.transform.FindChild("ShelfGrid");
        if (grid != null)
            Destroy(grid.gameObject);

        GameObject gameObj = Instantiate(Resources.Load("Prefab/NewUI/ShelfGrid")) as GameObject;

        //remove draggable at small list
        if (list != null && list.Count > 9)
        {
            var ddp = gameObj.AddComponent<UIDraggablePanel>();
            ddp.scale.x = 0;
            ddp.scale.z = 0;
        }

        if (flag)
        {
            UITweener ut = showAwardAnimationRightIn(gameObj, 1f);
            ut.eventReceiver = this.gameObject;
           ut.callWhenFinished = "restoreAwardUpdate";
        }
        else
        {
            mUpdateSilver = true; mUpdateGold = true; mUpdateAward = false;
        }
        
        gameObj.name = "ShelfGrid";
        gameObj.transform.parent = this.gameObject.transform;
        gameObj.transform.localPosition = new Vector3(0, -20, 0);
        gameObj.transform.localScale = new Vector3(1, 1, 1);

        var grg = gameObj.AddComponent<ShelfGrid>();
        grg.setTop(-65);

        GoodsAdapter adapter = new GoodsAdapter();
        adapter.setList(list);
        grg.setAdapter(adapter);
        grg.OnUpdate();

    }
    public void restoreAwardUpdate()
    {
        mUpdateSilver = true; mUpdateGold = true; mUpdateAward = false;
    }
    #endregion

    #region 从右边飞入动画
    /// <summary>
    /// Same slide-in as showToyAnimationRightIn.
    /// </summary>
    public UITweener showAwardAnimationRightIn(GameObject target, float time)
    {
        target.transform.localPosition = new Vector3(740, -20, 0);
        TweenPosition tp = TweenPosition.Begin(target, time, new Vector3(0, -20, 0));
        tp.method = UITweener.Method.EaseOut;
        tp.steeperCurves = true;

        return tp;
    }
    #endregion

    //================================================================
    public class LevelAdapter : ShelfAdapter
    {
        /// <summary>
        /// Holds the caller's list by reference. setList must run before getCount, which reads
        /// mList.Count.
        /// </summary>
        private List<UserLevel> mList;
        public void setList(List<UserLevel> list)
        {
            mList = list;
        }

        public override int getCount()
        {
            return mList.Count;
        }
        /// <summary>
        /// Each call creates one shelf cell from the ShelfItem prefab, binds its UserLevel through
        /// MyToyLevelItem and attaches a LevelClickListener for the same entry.
        /// </summary>
        public override GameObject getView(int index)
        {
            GameObject gameObj = Instantiate(Resources.Load(TOY_ITEM)) as GameObject;
            var si = gameObj.AddComponent<MyToyLevelItem>();
            UserLevel userlevel = mList[index];

            si.setLevel(userlevel);

            LevelClickListener lc = new LevelClickListener();
            lc.setUserlevel(userlevel);
            si.setOnClickListener(lc);

            return gameObj;
        }
    }

    public class LevelClickListener : ShelfItemClickListener
    {
        private int userLevel;
        private Level mLevel;
        private UserLevel mUserLevel;

        /// <summary>
        /// Captures the Level and the user's current level when the cell is bound, so OnClick
        /// compares against that snapshot.
        /// </summary>
        public void setUserlevel(UserLevel ulevel)
        {
            mLevel = LevelManager.GetLevel(ulevel.levelType.Value, ulevel.levelNum.Value);
            mUserLevel = ulevel;
            userLevel = UserManager.getUser().level;
        }
        public override void OnClick()
        {
            Debug.Log("MyToyAndAward:" + userLevel + "-" + mUserLevel.levelNum);
            // Opens storage when the user's level has reached levelNum or the entry has a positive
            // createDate; otherwise the click does nothing. The data reaches the page through
            // MyToyStorage's static fields, which are set before it is shown.
            if ((mUserLevel.levelNum.HasValue && userLevel >= mUserLevel.levelNum) ||
                (mUserLevel.createDate.HasValue && mUserLevel.createDate.Value > 0))
            {
                MyToyStorage.userLevel = mUserLevel;
                MyToyStorage.level = mLevel;
                showContentWithName("Prefab/NewUI/MyToyStorage", false);
            }
        }
    }
    //==========================================================

    public class GoodsAdapter : ShelfAdapter
    {
        /// <summary>
        /// Same contract as LevelAdapter. MyToyAwardItem handles its own clicks, so no listener is
        /// attached.
        /// </summary>
        private List<GoodItem> mList;

        public void setList(List<GoodItem> list)
        {
            mList = list;
        }

        public override int getCount()
        {
            return mList.Count;
        }

        public override GameObject getView(int index)
        {
            GameObject gameObj = Instantiate(Resources.Load(TOY_ITEM)) as GameObject;
            var si = gameObj.AddComponent<MyToyAwardItem>();
            GoodItem goodItem = mList[index];
            si.setGoodItem(goodItem);


            return gameObj;
        }
    }
}

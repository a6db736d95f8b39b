/*
 * Builds the scrollable list scene for the current LevelType: the user's levels, or, in gold mode
 * with the finished tab selected, the rewards fetched from the exchange-order service. OnStart
 * loads the user levels, aims the viewport and registers a LevelManager listener. That listener,
 * the tab switches and the reward fetch only set mUpdate, and OnUpdate rebuilds the list once each
 * time the flag is set. A rebuild destroys every child named "item_..." and adds new ones: level
 * items through a delayed coroutine, reward items at once. mRepositionList then makes OnLateUpdate
 * add drag components and lay out the table, and gold mode also fills the VIP button, label and
 * dialogs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using System.Net;
using Ionic.Zlib;
using Thrift.Protocol;
using Thrift.Transport;

using UnityEngine;

public class NewStyleLevelList : ScenesBase
{
    /// <summary>
    /// Parent of the list rows; every generated row is named with the "item_" prefix so each
    /// rebuild can remove the previous rows.
    /// </summary>
    public GameObject mGOList;
    /// <summary>
    /// Holds the UIViewport set up in OnStart and the UIDraggableCamera that addDraggableCameraTo
    /// links to.
    /// </summary>
    public GameObject mGOListCamera;
    /// <summary>
    /// Corner markers that bound the viewport area on screen.
    /// </summary>
    public GameObject mGOListTopLeft;
    public GameObject mGOListBottomRight;

    /// <summary>
    /// Tab highlights: the left one is active on the in-progress tab, the right one on the finished
    /// tab.
    /// </summary>
    public GameObject mGOLblBGLeft;
    public GameObject mGOLblBGRight;
    public GameObject mGOLblLeft;
    public GameObject mGOLblRight;

    /// <summary>
    /// The list passed to the level coroutine, which sorts it in place. It is reloaded on start, by
    /// the LevelManager listener and by InvalidateAllList. While it is null or empty, OnUpdate
    /// builds nothing, not even the reward list.
    /// </summary>
    public List<UserLevel> mUserLevels;

    /// <summary>
    /// Dirty flag read by OnUpdate; it starts true so the first frame builds the list.
    /// </summary>
    private bool mUpdate = true;
    /// <summary>
    /// Set once rows have been added; while it is true, OnLateUpdate reapplies drag components and
    /// layout.
    /// </summary>
    private bool mRepositionList = false;

    /// <summary>
    /// Reward cache filled by getRewardList. It starts empty, so the first gold finished view
    /// triggers a fetch.
    /// </summary>
    private List<GoodItem> mGoodItems = new List<GoodItem>();

    /// <summary>
    /// Static, so the selected tab persists across instances of this scene.
    /// </summary>
    public static bool mShowFinished = false; // 是否点击了已完成的任务
    /// <summary>
    /// Static mode switch that picks labels, prefabs, filters, sort key and whether the VIP UI
    /// appears.
    /// </summary>
    public static int LevelType = Constants.LevelType.SILVER; 
    /// <summary>
    /// Lets setupBtnMyToy restyle the button once until updateVipInfo sets it again.
    /// </summary>
    private bool mVipUpdate = true;

    /// <summary>
    /// Limits the exchange dialog in canExchangeReward to one opening per instance.
    /// </summary>
    private bool mExchangeReward = true;    //  是否展示奖品兑换弹出框.

    public override void OnStart()
    {
        mUserLevels = LevelManager.getUserLevelList();
        setupTopPanel();
        
        UIViewport uiViewport = this.mGOListCamera.GetComponentInChildren<UIViewport>();
        // The viewport renders the list camera into the rectangle between the two corner markers,
        // mapped through the camera for the Default layer.
        uiViewport.sourceCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Default"));
        uiViewport.topLeft = mGOListTopLeft.transform;
        uiViewport.bottomRight = mGOListBottomRight.transform;

        // 注册一个刷新时的回调
        LevelManager.registUpdateListener(UserListUpdateListener);

        UserManager.updateVipCount();
        dialogVipTime();
    }

    /// <summary>
    /// Only reloads the data and marks it dirty; the actual rebuild happens in the next OnUpdate,
    /// not inside LevelManager's callback.
    /// </summary>
    public void UserListUpdateListener() {
        mUserLevels = LevelManager.getUserLevelList();
        mUpdate = true;
    }

    public override void OnUpdate()
    {
        // Both branches need a non-empty user level list. A user with no levels therefore sees no
        // reward list either, even on the gold finished tab.
        if (mUpdate && mUserLevels != null && mUserLevels.Count > 0)
        {
            setupTopPanel();
            // Only gold mode plus the finished tab shows rewards. Silver on either tab and gold
            // in-progress show levels, which doSetupUserLevelList then filters by tab.
            if (LevelType == Constants.LevelType.GOLD && mShowFinished)
            {
                setupList(mGoodItems);
            }
            else
            {
                setupList(mUserLevels);
            }

            mGOLblBGLeft.SetActiveRecursively(!mShowFinished);
            mGOLblBGRight.SetActiveRecursively(mShowFinished);

            // Cleared after one rebuild, so nothing is rebuilt again until a listener, tab switch
            // or fetch sets it.
            mUpdate = false;
        }
    }

    public override void OnDestory()
    {
        // Unregisters the listener added in OnStart, so LevelManager no longer calls into this
        // destroyed scene.
        LevelManager.removeUpdateListener(UserListUpdateListener);
    }

    private void setupTopPanel()
    {
        // Silver mode shows task tab labels; any other LevelType gets the reward tab labels.
        if (LevelType == Constants.LevelType.SILVER)
        {
            NGUIUtil.setLblContent(mGOLblLeft, "进行中的任务");
            NGUIUtil.setLblContent(mGOLblRight, "已完成的任务");
        }
        else
        {
            NGUIUtil.setLblContent(mGOLblLeft, "进行中的奖品");
            NGUIUtil.setLblContent(mGOLblRight, "已得到的奖品");
        }
    }

    private void setupList(List<UserLevel> uLvlList)
    {
        // Stopping by name works because the coroutine is started with the same string. A rebuild
        // within the 0.7 s delay therefore replaces the pending one instead of appending a second
        // set of rows.
        StopCoroutine("doSetupUserLevelList");
        destoryAllChildWithPrefix(mGOList, "item_");
        if (uLvlList != null)
        {
            StartCoroutine("doSetupUserLevelList", uLvlList);

            mGOLblBGLeft.SetActiveRecursively(!mShowFinished);
            mGOLblBGRight.SetActiveRecursively(mShowFinished);
        }
    }

    /// <summary>
    /// Comparator for List.Sort. It orders by levelType first, then puts entries without Level data
    /// first. Within silver it orders by levelNum; within gold it orders by the config's minLevel,
    /// with a missing minLevel counted as 0. Other pairs, and any exception, compare equal.
    /// Example: silver 3 against silver 7 returns -4, so 3 comes first.
    /// </summary>
    private int sortUserLevel(object obj1, object obj2)
    {
        try
        {
            if (!(obj1 is UserLevel) || !(obj2 is UserLevel))
            {
                // When only one argument is a UserLevel, the other one sorts first. For example,
                // with obj1 a UserLevel and obj2 not, the result is 1 - 0 = 1.
                return (obj1 is UserLevel ? 1 : 0) - (obj2 is UserLevel ? 1 : 0);
            }

            UserLevel uLvl1 = (UserLevel)obj1;
            UserLevel uLvl2 = (UserLevel)obj2;
            if (uLvl1.levelType.Value != uLvl2.levelType.Value)
            {
                return uLvl1.levelType.Value.CompareTo(uLvl2.levelType.Value);
            }
            Level lvl1 = LevelManager.GetLevel(uLvl1.levelType.Value, uLvl1.levelNum.Value);
            Level lvl2 = LevelManager.GetLevel(uLvl2.levelType.Value, uLvl2.levelNum.Value);
            if (lvl1 == null || lvl2 == null)
            {
                // A missing Level sorts before a present one: with lvl1 null and lvl2 present, the
                // result is 0 - 1 = -1.
                return (lvl1 == null ? 0 : 1) - (lvl2 == null ? 0 : 1);
            }

            if (uLvl1.levelType.Value == Constants.LevelType.SILVER &&
                uLvl2.levelType.Value == Constants.LevelType.SILVER)
            {
                return uLvl1.levelNum.Value - uLvl2.levelNum.Value;
            }
            else if (uLvl1.levelType == Constants.LevelType.GOLD &&
                uLvl2.levelType == Constants.LevelType.GOLD &&
                lvl1 != null && lvl2 != null && lvl1.config != null && lvl2.config != null)
            {
                // The config JSON is deserialized on every comparison, so a sort of n gold levels
                // parses about n log n times.
                LevelConfig config1 = JsonUtil.DeserializeObject<LevelConfig>(lvl1.config);
                LevelConfig config2 = JsonUtil.DeserializeObject<LevelConfig>(lvl2.config);
                if (config1 != null && config2 != null)
                {
                    int order1 = config1.minLevel == null ? 0 : config1.minLevel.Value;
                    int order2 = config2.minLevel == null ? 0 : config2.minLevel.Value;
                    return order1 - order2;
                }
            }
        }
        catch (Exception)
        {

        }

        return 0;
    }

    // 获得机器最低难度（最大是int）
    private int getMinMachineLvl(List<UserLevel> uLvlList)
    {
        int count = uLvlList.Count;
        int min = int.MaxValue;
        // Considers only levels whose status is 0 and whose type matches LevelType. The key is the
        // config order in gold mode (missing counts as 0) and levelNum otherwise. With no match it
        // returns int.MaxValue. Example: gold orders 4, 2 and 9 give 2.
        for (int i = 0; i < count; i++)
        {
            UserLevel uLvl = uLvlList[i];
            Level lvl = LevelManager.GetLevel(uLvl.levelType.Value, uLvl.levelNum.Value);
            if (uLvl != null && lvl != null && lvl.status.HasValue && lvl.status.Value == 0 && uLvl.levelType.Value == LevelType)
            {
                int tmpOrder = 0;
                if (LevelType == Constants.LevelType.GOLD && lvl != null && lvl.config != null && lvl.config.Length > 0)
                {
                    LevelConfig config = JsonUtil.DeserializeObject<LevelConfig>(lvl.config);
                    tmpOrder = config.order == null ? 0 : config.order.Value;
                }
                else
                {
                    tmpOrder = uLvl.levelNum.Value;
                }

                if (min > tmpOrder) min = tmpOrder;
            }
        }

        return min;
    }

    private IEnumerator doSetupUserLevelList(List<UserLevel> uLvlList)
    {
        // The delay gives setupList a window in which another call can cancel this build before
        // any rows appear.
        yield return new WaitForSeconds(0.7f);

        Transform parentTrans = mGOList.transform;

        // Sorts the caller's list in place, so mUserLevels keeps the new order afterwards.
        uLvlList.Sort(sortUserLevel);

        int userLvl = UserManager.getUser().level;
        int minLvl = getMinMachineLvl(uLvlList);
        int index = 0;
        foreach (UserLevel ul in uLvlList)
        {
            Level lvl = LevelManager.GetLevel(ul.levelType.Value, ul.levelNum.Value);
            // Uses the same key as getMinMachineLvl, so the fold comparison against minLvl below
            // compares like with like.
            int machineLvl = 0;
            if (LevelType == Constants.LevelType.GOLD && lvl != null && lvl.config != null && lvl.config.Length > 0)
            {
                LevelConfig levelConfig = JsonUtil.DeserializeObject<LevelConfig>(lvl.config);
                machineLvl = levelConfig.order == null ? 0 : levelConfig.order.Value;
            }
            else
            {
                machineLvl = ul.levelNum.Value;
            }

            // Skips any level that is not status 0 or is not of the current LevelType.
            if (ul != null && lvl != null && lvl.status.HasValue && lvl.status.Value == 0 && ul.levelType.Value == LevelType)
            { }
            else
            {
                continue;
            }

            // The finished tab keeps levels below the user's level. The silver in-progress tab
            // keeps levels at or above it, and gold in-progress keeps every level. Example: with
            // userLvl 5 and silver levels 3, 5 and 8, the finished tab shows 3 and the in-progress
            // tab shows 5 and 8.
            if (mShowFinished)
            {
                if (userLvl <= machineLvl)
                {
                    continue;
                }
            }
            else
            {
                if (LevelType == Constants.LevelType.SILVER && userLvl > machineLvl)
                {
                    continue;
                }
            }

            string prefab = LevelType == Constants.LevelType.GOLD ? 
                "Prefab/NewUI/GoldUserLevelListItem" : 
                "Prefab/NewUI/SilverUserLevelListItem";

            GameObject go = Util.LoadPrefab(prefab);
            if (go != null)
            {
                // The "item_" prefix lets destoryAllChildWithPrefix find the row on the next
                // rebuild; the suffix is the machine level.
                go.name = "item_" + machineLvl;
                Transform goTrans = go.transform;
                goTrans.parent = parentTrans;
                goTrans.localPosition = new Vector3(0, 0, 0);
                goTrans.localScale = new Vector3(1, 1, 1);

                UserLevelListItem item = go.GetComponent<UserLevelListItem>();
                if (item != null)
                {
                    // In gold mode, only rows whose order equals the minimum are expanded, so gold
                    // orders 2, 2 and 5 expand the first two. Otherwise only the first row
                    // expanded is the first placed; index advances only when the row has a
                    // UserLevelListItem.
                    item.IsFolded = LevelType == Constants.LevelType.GOLD ? machineLvl > minLvl : index++ != 0;
                    item.inMachine = false;
                    item.setLvls(ul);
                }
            }
            // Set for every level that passes the filters, even when the prefab fails to load.
            mRepositionList = true;
        }

        if (LevelType == Constants.LevelType.SILVER && !mShowFinished)
        {
            // The toast appears only on the silver in-progress tab, when the user's level is past
            // the highest silver level and the list has no rows at all.
            if (userLvl > LevelManager.getMaxSilverLevel() && mGOList.transform.GetChildCount() <= 0)
            {
                showToast("你已经通过了所有的关卡，还是去真实奖品区夹娃娃吧～", "xiaoxiong");
            }
        }

        // Runs after every level build, including rebuilds.
        secondGuide();
    }

    /// <summary>
    /// On an empty cache this only fetches. When the fetch returns items, it sets mUpdate, and
    /// OnUpdate calls this again with the filled cache. An empty server result shows a toast and
    /// leaves mUpdate false, so the fetch does not repeat on its own.
    /// </summary>
    public void setupList(List<GoodItem> items)
    {
        destoryAllChildWithPrefix(mGOList, "item_");
        if (items != null && items.Count > 0)
        {
            doSetupGoodList(items);

            mRepositionList = true;
        } 
        else
        {
            getRewardList();
        }
    }

    /// <summary>
    /// Builds every reward row synchronously in the order of the list, with no delay or coroutine.
    /// </summary>
    private void doSetupGoodList(List<GoodItem> items)
    {
        Transform parentTrans = mGOList.transform;
        foreach (GoodItem item in items)
        {
            GameObject go = Util.LoadPrefab("Prefab/NewUI/NewStyleRewardItem");
            if (go != null)
            {
                NewStyleRewardItem noi = go.GetComponent<NewStyleRewardItem>();
                noi.setGoodItem(item);
                // Hands this scene's object to the row, which passes it on to the show-off dialog.
                noi.setGameObject(this.gameObject);
                // The suffix is long.MaxValue minus applyDate, so a later date gives a smaller
                // suffix; a null applyDate adds nothing after "item_".
                go.name = "item_" + (item.applyDate == null ? null : (long?)(long.MaxValue - item.applyDate.Value));

                Transform goTrans = go.transform;
                goTrans.parent = parentTrans;
                goTrans.localPosition = new Vector3(0, 0, 0);
                goTrans.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    private long replaceSort(List<GoodItem> items, long date)
    {
        long result = date;
        foreach (GoodItem item in items)
        {
        }

        return result;
    }

    public override void OnLateUpdate()
    {
        // While the flag is true, every late update gives each object under the list a
        // UIDragPanelContents and repositions the table.
        if (mRepositionList)
        {
            addDraggableContentTo(mGOList);
            NGUIUtil.repositionTable(mGOList);
        }
        // Polled every frame so an exchange request is handled as soon as its target row exists.
        canExchangeReward();
    }

    private void addDraggableContentTo(GameObject go)
    {
        if (go != null)
        {
            // Adds UIDragPanelContents only where it is missing, so repeated calls each frame
            // reuse the existing component.
            UnityUtil.Visit(go, delegate(GameObject goo)
            {
                if (goo != null)
                {
                    UIDragPanelContents uiDragConents = goo.GetComponent<UIDragPanelContents>();
                    if (uiDragConents == null)
                    {
                        uiDragConents = goo.AddComponent<UIDragPanelContents>();
                    }
                }
                return false;
            }
            );
        }
    }

    /// <summary>
    /// Public entry point with the same effect as the LevelManager listener.
    /// </summary>
    public void InvalidateAllList()
    {
        mUserLevels = LevelManager.getUserLevelList();
        mUpdate = true;
    }

    private void addDraggableCameraTo(GameObject go)
    {
        if (go != null)
        {
            // Only objects with a Collider get a UIDragCamera, each linked to the list camera's
            // UIDraggableCamera.
            UnityUtil.Visit(go, delegate(GameObject goo)
            {
                if (goo != null)
                {
                    Collider collider = goo.GetComponent<Collider>();
                    if (collider != null)
                    {
                        UIDragCamera uiDragCamera = goo.GetComponent<UIDragCamera>();
                        if (uiDragCamera == null)
                        {
                            uiDragCamera = goo.AddComponent<UIDragCamera>();
                        }
                        uiDragCamera.draggableCamera = this.mGOListCamera.GetComponent<UIDraggableCamera>();
                    }
                }
                return false;
            }
            );
        }
    }

    public void destoryAllChildWithPrefix(GameObject go, string prefix)
    {
        if (go != null)
        {
            // The index loop stays valid while deleting because Unity's Destroy is deferred to the
            // end of the frame, so the child count and indices do not shift mid-loop.
            int childCount = go.transform.GetChildCount();
            for (int i = 0; i < childCount; i++)
            {
                GameObject childObj = go.transform.GetChild(i).gameObject;
                if (!childObj.name.StartsWith(prefix))
                {
                    continue;
                }
                Destroy(childObj);
            }
        }
    }

    public void ShowTaskEd()
    {
        Debug.Log("ShowTaskEd");
        // Returns early when already on the finished tab, so repeated taps cause no rebuild.
        if (mShowFinished)
        {
            return;
        }
        mShowFinished = true;
        mUpdate = true;
    }

    private void getRewardList()
    {
        // The callback accepts only a non-empty response whose code is 0 and whose data is
        // present. Any other response is ignored, and the list stays as it was.
        WeltelixAPI.PropShop.getExchangeOrderList(0, 100, new RPC.Callback(
            delegate(string res, WebHeaderCollection header)
            {
                if (res != null && res.Length > 0)
                {
                    ResultTemplate<List<GoodItem>> resultTemp = (ResultTemplate<List<GoodItem>>)JsonUtil.DeserializeObject<ResultTemplate<List<GoodItem>>>(res);
                    if (resultTemp != null && resultTemp.code != null && resultTemp.code == 0 && resultTemp.data != null)
                    {
                        if (mGoodItems == null)
                        {
                            mGoodItems = new List<GoodItem>();
                        }
                        // Replaces the cache rather than appending, so a refetch does not
                        // duplicate rows.
                        mGoodItems.Clear();
                        mGoodItems.AddRange(resultTemp.data);

                        if (mGoodItems.Count > 0)
                        {
                            mUpdate = true;
                        }
                        else
                        {
                           showToast("您还没有得到过奖品呢，夹真实奖品区的娃娃就可以得到奖品哦～", "xiaoxiong");
                        }
                    }
                }
            }
            )
        );
    }

    public void ShowTaskIng()
    {
        // Returns early when already on the in-progress tab, so repeated taps cause no rebuild.
        if (!mShowFinished)
        {
            return;
        }
        mShowFinished = false;
        mUpdate = true;
    }

    /// <summary>
    /// Chooses the title sprite by type; any other LevelType leaves the button visible with its
    /// current sprite.
    /// </summary>
    public override bool setupTopTitle(GameObject btn)
    { 
        btn.SetActiveRecursively(true);

        if (LevelType == Constants.LevelType.SILVER)
        {
            NGUIUtil.setSpriteContent(btn, "silver_machine_title");
        }

        if (LevelType == Constants.LevelType.GOLD)
        {
            NGUIUtil.setSpriteContent(btn, "gold_machine_title");
        }

        return true;
    }

    /// <summary>
    /// Runs in gold mode only. The expiry value is divided as milliseconds: into hours for VIP
    /// value 1 and into days for VIP value 10. The thresholds add up, so a smaller remainder passes
    /// more checks. Example: 5,400,000 gives 5400 s, then 90 min, then 1 h, which passes all three
    /// hourly checks and triggers all three guide keys.
    /// </summary>
    private void dialogVipTime()
    {
        if (LevelType == Constants.LevelType.GOLD)
        {
            int userVip = UserManager.getUserVip();
            if (userVip == 1)
            {
                long vipTime = UserManager.getUserVipExpire();

                long day = vipTime / 1000 / 60 / 60 / 24;
                long cVipToArray = vipTime / 1000;
                long arrayToC10 = vipTime / 1000 / 60 / 60;
                if (arrayToC10 <= 1)
                {
                    SettingMgr.guide("vip_dialog_day_1", delegate(string guide)
                    {
                        GameObject vipYitianDialog = Instantiate(Resources.Load("Prefab/NewUI/VipYitianDialog")) as GameObject;
                        showDialog(vipYitianDialog);
                    });
                }
                if (arrayToC10 <= 2)
                {
                    SettingMgr.guide("vip_dialog_day_2", delegate(string guide)
                    {
                        GameObject vipYitianDialog = Instantiate(Resources.Load("Prefab/NewUI/VipYitianDialog")) as GameObject;
                        showDialog(vipYitianDialog);
                    });
                }
                if (arrayToC10 <= 3)
                {
                    SettingMgr.guide("vip_dialog_day_3", delegate(string guide)
                    {
                        GameObject vipYitianDialog = Instantiate(Resources.Load("Prefab/NewUI/VipYitianDialog")) as GameObject;
                        showDialog(vipYitianDialog);
                    });
                }
            }
            if (userVip == 10)
            {
                long vipTime = UserManager.getUserVipExpire();
                long day = vipTime / 1000 / 60 / 60 / 24;
                long cVipToArray = vipTime / 1000;
                long arrayToC10 = vipTime / 1000 / 60 / 60;
                // Same cumulative pattern as the hourly branch, but based on whole days remaining
                // and the monthly dialog prefab.
                if (day <= 1)
                {
                    SettingMgr.guide("vip_dialog_moon_1", delegate(string guide)
                    {
                        GameObject vipBaoyueDialog = Instantiate(Resources.Load("Prefab/NewUI/VipBaoyueDialog")) as GameObject;
                        showDialog(vipBaoyueDialog);
                    });
                }
                if (day <= 2)
                {
                    SettingMgr.guide("vip_dialog_moon_2", delegate(string guide)
                    {
                        GameObject vipBaoyueDialog = Instantiate(Resources.Load("Prefab/NewUI/VipBaoyueDialog")) as GameObject;
                        showDialog(vipBaoyueDialog);
                    });
                }
                if (day <= 3)
                {
                    SettingMgr.guide("vip_dialog_moon_3", delegate(string guide)
                    {
                        GameObject vipBaoyueDialog = Instantiate(Resources.Load("Prefab/NewUI/VipBaoyueDialog")) as GameObject;
                        showDialog(vipBaoyueDialog);
                    });
                }
            }
        }
    }

    public void updateVipInfo()
    {
        // Re-arms the one-shot restyle and applies it immediately when the shared button exists.
        mVipUpdate = true;
        if (ScenesManager.btnMyToy != null)
        {
            setupBtnMyToy(ScenesManager.btnMyToy);
        }
    }
    
    public override bool setupBtnMyToy(GameObject btn)
    {
        // In gold mode, and only while re-armed, this moves the button, routes its click to
        // onShowVipMsg on this object and picks an icon for VIP values 0, 1, 10 and 100. Other
        // values keep the current icon but still clear the flag.
        if (mVipUpdate && LevelType == Constants.LevelType.GOLD)
        {
            btn.transform.localPosition = new Vector3(255f, -52f, -1f);
            btn.SetActiveRecursively(true);
            UIButtonMessage buttonMsg = btn.GetComponent<UIButtonMessage>();
            buttonMsg.target = gameObject;
            buttonMsg.functionName = "onShowVipMsg";
            
            int userVip = UserManager.getUserVip();

            if (userVip == 0)
            {
                NGUIUtil.setSpriteContent(btn, "chengweihuiyuan");
                NGUIUtil.setClickedIcon(btn, "chengweihuiyuan");
            }
            else if (userVip == 1)
            {
                NGUIUtil.setSpriteContent(btn, "vip_1");
                NGUIUtil.setClickedIcon(btn, "vip_1");
            }
            else if (userVip == 10)
            {
                NGUIUtil.setSpriteContent(btn, "vip_10");
                NGUIUtil.setClickedIcon(btn, "vip_10");
            }
            else if (userVip == 100)
            {
                NGUIUtil.setSpriteContent(btn, "vip_100");
                NGUIUtil.setClickedIcon(btn, "vip_100");
            }

            mVipUpdate = false;
        }

        return true;
    }

    public override bool setupLabelVipCount(GameObject btn)
    {
        // Silver mode hides the label and returns false.
        if (LevelType == Constants.LevelType.SILVER)
        {
            btn.SetActiveRecursively(false);
            return false;
        }

        long vipCount = UserManager.getVipCount();
        // A count of 5000 or less displays 5654 plus randomNumber(); a larger count displays the
        // count plus randomNumber(). Since randomNumber returns 1, a count of 7000 displays 7001.
        if (vipCount <= 5000)
        {
            NGUIUtil.setLblContent(btn, "当前会员人数已达 " + (5654 + randomNumber()) + " 位！");
        }
        else
        {
            NGUIUtil.setLblContent(btn, "当前会员人数已达 " + (vipCount + randomNumber()) + " 位！");
        }

        btn.SetActiveRecursively(true);

        return true;
    }

    public void onShowVipMsg()
    {
        // Click target set in setupBtnMyToy; it opens the dialog matching the VIP value, and any
        // other value opens nothing.
        int userVip = UserManager.getUserVip();
        if (userVip == 0)
        {
            GameObject vipJiaruDialog = Instantiate(Resources.Load("Prefab/NewUI/VipJiaruDialog")) as GameObject;
            showDialog(vipJiaruDialog);
        }
        if (userVip == 1)
        {
            GameObject vipYitianDialog = Instantiate(Resources.Load("Prefab/NewUI/VipYitianDialog")) as GameObject;
            showDialog(vipYitianDialog);
        }
        if (userVip == 10)
        {
            GameObject vipBaoyueDialog = Instantiate(Resources.Load("Prefab/NewUI/VipBaoyueDialog")) as GameObject;
            showDialog(vipBaoyueDialog);
        }
        if (userVip == 100)
        {
            GameObject vipZhongshenDialog = Instantiate(Resources.Load("Prefab/NewUI/VipZhongshenDialog")) as GameObject;
            showDialog(vipZhongshenDialog);
        }
    }

    private long randomNumber()
    {
        return 1;
    }

    private void secondGuide()
    {
        // Shown only in gold mode while the user is in the new-user guide; it is called after each
        // level list build.
        if (UserManager.isNewGuide() && LevelType == Constants.LevelType.GOLD)
        {
            GameObject newGuideDialog = Instantiate(Resources.Load("Prefab/NewUI/NewGuide/BeforeSecondGuide")) as GameObject;
            ScenesManager.switchDialogItem(newGuideDialog);
        }
    }

    public void showOffCallback()
    {
        ScenesBase.hideMe();
    }

    //  展示兑换对话框.
    public void canExchangeReward()
    {
        // The request comes from LoadingScene's static flags and names the target object. Until an
        // object with that name exists, the check repeats every frame. Once found, the object gets
        // showExchangeDialog and both flags are cleared.
        if (LoadingScene.isExchageReward && LoadingScene.rewardItemName != null)
        {
            GameObject show = GameObject.Find(LoadingScene.rewardItemName);
            if (show != null && mExchangeReward)
            {
                show.SendMessage("showExchangeDialog");
                mExchangeReward = false;
                LoadingScene.isExchageReward = false;
                LoadingScene.rewardItemName = null;
            }
        }
    }
}

/*
 * Drives an award-center screen that shows one award cycle at a time and lets the user flip
 * between cycles. Start loads the cycle list and may open a guide dialog, then the first Update
 * builds the view around the cycle that is active now. Left and right flips build the neighbouring
 * cycle as a new item, tween both items, and swap the new item in once the tween calls back. The
 * mLeftRight, mGoAward and mGoExchange flags each block a repeat action until the pending
 * animation or request answers. Server requests for the user's exchange orders and for a single
 * toy open follow-up panels on success.
 */
using System;
using static WeltelixAPI;
using UnityEngine;
using System.Collections.Generic;

public class AwardCenter2 : MonoBehaviour
{
    private List<TeldalinAwardCycle> mAwardCycles;
    const string AWAR_DCYCLE_ITEM = "Prefab/NewUI2/AwardCenterItem2";
    /// <summary>
    /// Static, so the chosen cycle outlives this component; if no cycle is active when initUi runs,
    /// it keeps its earlier value.
    /// </summary>
    public static TeldalinAwardCycle currentAwardCycle;
    public GameObject number, status, statusBg, appleBottom;
    public GameObject mGOList = null;
    public GameObject mGOCurrentItem = null;
    public GameObject mGONextItem = null;
    Transform mListTrans = null;
    private int currentIndex = 0;
    private bool mUpdate = true;
    /// <summary>
    /// Looks up mGOList's transform on first access and caches it for later parenting.
    /// </summary>
    public Transform listTrans
    {
        get
        {
            if (mListTrans == null)
            {
                mListTrans = this.mGOList.transform;
            }
            return mListTrans;
        }
    }
    void Start()
    {
        AudioMgr.configSceneButtonSound();
        mAwardCycles = AwardManager.getAwardCycles();
        showNewGuide();
    }

    /// <summary>
    /// Builds the UI once, on the first frame after the cycle list is set, and then clears mUpdate
    /// so it is not rebuilt.
    /// </summary>
    void Update()
    {
        if (mUpdate && mAwardCycles != null)
        {
            initUi();
            mUpdate = false;
        }
    }

    public void initUi()
    {
        // Picks the first cycle whose start is before now and whose end is after now, e.g. start =
        // now − 1000 and end = now + 5000. If none matches, currentIndex stays at its last value.
        if (mAwardCycles != null && mAwardCycles.Count > 0)
        {
            for (int i = 0; i < mAwardCycles.Count; i++)
            {
                TeldalinAwardCycle item = mAwardCycles[i];
                bool start = Util.getCurrentTimeInMilliseconds() - item.startDate > 0 ? true : false;
                bool end = item.endDate - Util.getCurrentTimeInMilliseconds() > 0 ? true : false;
                if (start && end)
                {
                    currentIndex = i;
                    currentAwardCycle = item;
                    break;
                }
            }
        }
        mGOCurrentItem = setChild(currentAwardCycle, new Vector3(0, 0, 0));
        // A channel that starts with this prefix gets a fixed notice under the list; any other
        // channel gets an empty label.
        if (Platform.App.getAppChannel() != null && Platform.App.getAppChannel().ToLower().StartsWith("113000000"))
        {
            NGUIUtil.setLblContent(appleBottom, "以上奖品由本软件开发商独家提供\n与苹果公司无关");
        }
        else
        {
            NGUIUtil.setLblContent(appleBottom, string.Empty);
        }
    }

    /// <summary>
    /// Clones the cycle item prefab and gives its AwardCenterItem2 the cycle plus the shared number
    /// and status objects. It then parents the clone under the list and resets its local position
    /// and scale so the parent's transform does not distort it.
    /// </summary>
    private GameObject setChild(TeldalinAwardCycle cycleitem, Vector3 position)
    {
        GameObject childObj = Util.LoadPrefab(AWAR_DCYCLE_ITEM);
        AwardCenterItem2 root = childObj.GetComponent<AwardCenterItem2>();
        if (root != null)
        {
            root.setAwardCycle(cycleitem);
            root.setNumberObj(number);
            root.setTarget(this.gameObject);
            root.setStatus(status);
            root.setStatusBg(statusBg);
        }

        childObj.name = "AwardCycleItem";
        childObj.transform.parent = listTrans;
        childObj.transform.localPosition = position;
        childObj.transform.localScale = new Vector3(1, 1, 1);
        return childObj;
    }

    void back()
    {
        ScenesManager2.goBack();
    }

    /// <summary>
    /// Moves forward in the list, while toRight moves backward.
    /// </summary>
    void toLeft()
    {
        showNextRight();
    }
    void toRight()
    {
        showNextLeft();
    }

    private bool mLeftRight = true;
    private void showNextLeft()
    {
        // Set to false here and true again only in switchAnimEnd, so a second flip is ignored
        // while one is animating.
        if (mLeftRight)
        {
            mLeftRight = false;
            if (currentIndex <= 0)
            {
                // Wraps to the last cycle: with 3 cycles, index 0 becomes 3 and the pre-decrement
                // reads index 2.
                currentIndex = mAwardCycles.Count;
                TeldalinAwardCycle item = mAwardCycles[--currentIndex];
                mGONextItem = setChild(item, new Vector3(0, 0, 0));
                showSwitchAnim(1);
            }
            else
            {
                TeldalinAwardCycle item = mAwardCycles[--currentIndex];
                mGONextItem = setChild(item, new Vector3(0, 0, 0));
                showSwitchAnim(1);
            }
        }
    }
    private void showNextRight()
    {
        if (mLeftRight)
        {
            mLeftRight = false;
            // Past the last cycle it wraps to index 0.
            if (currentIndex >= (mAwardCycles.Count - 1))
            {
                currentIndex = 0;
                TeldalinAwardCycle item = mAwardCycles[0];
                mGONextItem = setChild(item, new Vector3(0, 0, 0));
                showSwitchAnim(0);
            }
            else
            {
                TeldalinAwardCycle item = mAwardCycles[++currentIndex];
                mGONextItem = setChild(item, new Vector3(0, 0, 0));
                showSwitchAnim(0);
            }
        }
    }

    private void showSwitchAnim(int direction)
    {
        Vector3 xx = new Vector3(0, 0, 0);
        Vector3 yy = new Vector3(0, 0, 0);
        switch (direction)
        {
            case 0:
                xx = new Vector3(0, 0, 0);
                yy = new Vector3(0, 0, 0);
                break;
            case 1:
                xx = new Vector3(0, 0, 0);
                yy = new Vector3(0, 0, 0);
                break;
        }

        // Only the incoming item's tween reports back. It carries the outgoing item's name as its
        // tag so switchAnimEnd can tell which item to remove.
        TweenPosition tweenPositionBG = TweenPosition.Begin(mGOCurrentItem, 0.3f, xx);
        tweenPositionBG.method = UITweener.Method.EaseIn;
        tweenPositionBG.eventReceiver = null;
        tweenPositionBG.callWhenFinished = null;

        TweenPosition tweenPositionBG1 = TweenPosition.Begin(mGONextItem, 0.3f, yy);
        tweenPositionBG1.method = UITweener.Method.EaseIn;
        tweenPositionBG1.eventReceiver = this.gameObject;
        tweenPositionBG1.objTag = mGOCurrentItem.name;
        tweenPositionBG1.callWhenFinished = "switchAnimEnd";
    }

    public void switchAnimEnd(string t)
    {
        // Switching is allowed again before the tag check, so a flip can never stay blocked after
        // a finished tween.
        mLeftRight = true;
        if (!t.Equals(mGOCurrentItem.name))
        {
            return;
        }
        GameObject.Destroy(mGOCurrentItem);
        mGOCurrentItem = mGONextItem;
    }

    private bool mGoAward = true;
    void myAward()
    {
        if (mGoAward)
        {
            mGoAward = false;
            Loading2.show();
            // mGoAward stops a second request while one is in flight. Both the success and error
            // callbacks reset it and hide the loading overlay.
            PropShop.getExchangeOrderList(0, 1000, new RPC.Callback(null, (res, headers) =>
            {
                Debug.Log(" AwardCenter2 myAward:" + res);
                mGoAward = true;
                Loading2.dismiss();
                if (res != null && res.Length > 0)
                {
                    ResultTemplate<List<GoodItem>> rt = JsonUtil.DeserializeObject<ResultTemplate<List<GoodItem>>>(res);
                    if (rt != null)
                    {
                        // Only a zero code with non-null data stores the order list and opens the
                        // panel; any other reply just closes the overlay.
                        if (rt.code == 0 && rt.code != null && rt.data != null)
                        {
                            AwardManager.setExchangeAwardList(rt.data);
                            ScenesManager2.showPanel("Prefab/NewUI2/AwardMySelf");
                        }
                    }
                }
            }, msg => { mGoAward = true; Loading2.dismiss(); }, null));
        }
    }

    private bool mGoExchange = true;
    void exchange(int index)
    {
        // Ids of zero or less are ignored.
        if (index > 0)
        {
            toAwardToy(index);
        }
    }

    void toAwardToy(int id)
    {
        if (mGoExchange)
        {
            mGoExchange = false;
            Loading2.show();
            Award.getAwardToy(id, new RPC.Callback(null, (res, headers) =>
            {
                Debug.Log("AwardCenter2 toAwardToy :" + res);
                // Every branch, including the error callback, resets mGoExchange and hides the
                // overlay. Only a parsed toy is handed to the exchange panel, after the guide is
                // closed.
                if (res != null && res.Length > 0)
                {
                    ResultTemplate<TeldalinAwardToy> rt = JsonUtil.DeserializeObject<ResultTemplate<TeldalinAwardToy>>(res);

                    if (rt != null && rt.data != null)
                    {
                        mGoExchange = true;
                        hideNewGuide();
                        Loading2.dismiss();
                        AwardExchange2.mAwardToy = rt.data;
                        ScenesManager2.showPanel("Prefab/NewUI2/AwardExchangeNew");
                    }
                    else { mGoExchange = true; Loading2.dismiss(); }
                }
                else { mGoExchange = true; Loading2.dismiss(); }
            }, msg => { mGoExchange = true; Loading2.dismiss(); }, null));
        }
    }

    void hideNewGuide()
    {
        // Marks the guide's second step as shown and closes the dialog, but only while that step
        // is still pending.
        if (NewGuide2.shouldShow("AwardCenter", "AwardCenter2"))
        {
            NewGuide2.hadShown("AwardCenter", "AwardCenter2");
            ScenesManager2.dismissDialog();
        }
    }
    public void showNewGuide()
    {
        // The guide dialog opens if either of its two steps has not been shown yet.
        if (NewGuide2.shouldShow("AwardCenter", "AwardCenter1") 
            || NewGuide2.shouldShow("AwardCenter", "AwardCenter2"))
        {
            GameObject NewGuideGO = Util.LoadPrefab("Prefab/NewGuide2/AwardCenterGuide2");
            if (NewGuideGO != null)
            {
                ScenesManager2.showDialog(NewGuideGO, false);
            }
        }
    }
}

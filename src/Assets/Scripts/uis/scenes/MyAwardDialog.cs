/*
 * Shows one award record's name, apply date, status and remark in four labels. setGoodItem must
 * run before the first OnUpdate: that update writes the labels once and clears mUpdate, so an item
 * set later is never shown.
 */
using UnityEngine;

public class MyAwardDialog : ScenesBase
{
    public GameObject mGOAwardNameObj;
    public GameObject mGOAwardTimeObj;
    public GameObject mGOAwardStatusObj;
    public GameObject mGOAwardRemarkObj;

    private GoodItem mGoodItem;
    private bool mUpdate = true;

    override public void OnStart()
    {
        //button sound
        AudioMgr.configSceneButtonSound();
    }

    override public void OnUpdate()
    {
        if (mUpdate)
        {
            setContent();
            mUpdate = false;
        }
    }

    private void setContent()
    {
        // With no item on that first update, the labels keep their prefab text.
        if (mGoodItem != null)
        {
            NGUIUtil.setLblContent(mGOAwardNameObj, mGoodItem.name);
            NGUIUtil.setLblContent(mGOAwardTimeObj, mGoodItem.applyDateStr);
            NGUIUtil.setLblContent(mGOAwardStatusObj, mGoodItem.send);
            NGUIUtil.setLblContent(mGOAwardRemarkObj, mGoodItem.sendInfo);
        }
    }

    public void setGoodItem(GoodItem goodItem)
    {
        mGoodItem = goodItem;
    }

    public void doClose()
    {
        hideDialog();
    }
}

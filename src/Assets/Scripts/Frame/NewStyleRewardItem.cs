/*
 * Shows one reward row. setGoodItem stores the item and marks the row dirty, and the next Update
 * fills the title, date and two-line content, starts an asynchronous icon load and decides whether
 * the show-off control is visible. showOff opens a dialog carrying the item and the parent object
 * supplied through setGameObject.
 */
using System;
using System.IO.Compression;
using Ionic.Zlib;
using Thrift.Protocol;
using Thrift.Transport;

using UnityEngine;

public class NewStyleRewardItem : ScenesBase
{

    public GameObject mGOLblTitle;
    public GameObject mGOLblContent;
    public GameObject mGOLblDate;
    public GameObject mGOTxtrIcon;
    public GameObject mGOShowoff;

    private GoodItem mGoodItem;

    /// <summary>
    /// The list scene's object, supplied by doSetupGoodList and forwarded to the show-off dialog.
    /// </summary>
    private GameObject parentGameObject;

    private bool mUpdate = true;

    public void setGameObject(GameObject p)
    {
        parentGameObject = p;
    }

    public void setGoodItem(GoodItem item)
    {
        mGoodItem = item;
        mUpdate = true;
    }

    void Start()
    {       
    }

    void Update()
    {
        if (mUpdate && mGoodItem != null)
        {
            NGUIUtil.setLblContent(mGOLblTitle, mGoodItem.name);
            NGUIUtil.setLblContent(mGOLblDate, mGoodItem.applyDateStr);

            string tmp = mGoodItem.send + "\n" + mGoodItem.sendInfo;

            NGUIUtil.setLblContent(mGOLblContent, tmp);

            // The icon is set only if the cache returns a texture; a null texture leaves the icon
            // unchanged.
            ImageCache.get(gameObject, mGoodItem.iconUrl, delegate(Texture2D txtr, System.Object tag)
            {
                if (txtr != null)
                {
                    NGUIUtil.setTextureContent(mGOTxtrIcon, txtr);
                }
            });

            // The control is shown only when status is 1 and showOffStatus is -1. Null, 0, 1 and 2
            // hide it, any other showOffStatus leaves it as it was, and a status other than 1
            // hides it.
            if (mGoodItem.status.HasValue && mGoodItem.status.Value == 1)
            {
                if (mGoodItem.showOffStatus == -1)
                {
                    mGOShowoff.SetActiveRecursively(true);
                }
                else if (!mGoodItem.showOffStatus.HasValue || mGoodItem.showOffStatus.Value == 0)
                {
                    mGOShowoff.SetActiveRecursively(false);
                }
                else if (mGoodItem.showOffStatus.Value == 1)
                {
                    mGOShowoff.SetActiveRecursively(false);
                }
                else if (mGoodItem.showOffStatus.Value == 2)
                {
                    mGOShowoff.SetActiveRecursively(false);
                }
            }
            else
            {
                mGOShowoff.SetActiveRecursively(false);
            }

            mUpdate = false;
        }
    }

    public void showOff()
    {
        // The dialog is named "ShowOff" and receives this row's item and the parent scene before
        // it is switched in.
        GameObject showOffDialog = Instantiate(Resources.Load("Prefab/NewUI/ShowOffDialog")) as GameObject;

        showOffDialog.name = "ShowOff";

        ShowOffDialog script = showOffDialog.GetComponent<ShowOffDialog>();
        script.setGoodItem(mGoodItem);
        script.setParentGameObject(parentGameObject);

        ScenesManager.switchDialogItem(showOffDialog);

    }
}

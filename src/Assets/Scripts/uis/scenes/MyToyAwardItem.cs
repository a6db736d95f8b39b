/*
 * Renders one exchanged-goods cell on the shelf and opens its detail dialog when clicked.
 * setGoodItem must be called before Unity runs Start, as GoodsAdapter does right after
 * AddComponent. Start then finds seven named children and lays out the name and icon once. It also
 * loads the icon image asynchronously and hides the other five parts. Without an item, Start only
 * looks the children up.
 */
using UnityEngine;

public class MyToyAwardItem : ScenesBase
{
    private GoodItem mGoodItem;

    private GameObject name;
    private GameObject icon;
    private GameObject mark;
    private GameObject moneyIcon;
    private GameObject show;
    private GameObject locked;
    private GameObject light;

    private bool mUpdate = true;

    public void setGoodItem(GoodItem goodItem)
    {
        mGoodItem = goodItem;
    }

    public void OnClick()
    {
        if (mGoodItem != null)
        {
            
            // Each click creates a fresh MyAwardDialog and hands it the item before showDialog, so
            // the dialog's first update finds the data.
            GameObject gameObj = Instantiate(Resources.Load("Prefab/NewUI/MyAwardDialog")) as GameObject;
            var dialog = gameObj.GetComponent<MyAwardDialog>();
            
            dialog.setGoodItem(mGoodItem);

            ScenesBase.showDialog(gameObj);
        }
    }

    void Start()
    {
        //set gameobject
        name = this.gameObject.transform.FindChild("name").gameObject;
        // Each named child must exist in the prefab; FindChild returns null for a missing name,
        // and the following .gameObject then throws.
        icon = this.gameObject.transform.FindChild("icon").gameObject;
        mark = this.gameObject.transform.FindChild("mark").gameObject;
        moneyIcon = this.gameObject.transform.FindChild("money_icon").gameObject;
        show = this.gameObject.transform.FindChild("show").gameObject;
        locked = this.gameObject.transform.FindChild("locked").gameObject;
        light = this.gameObject.transform.FindChild("light").gameObject;

        if (mUpdate && mGoodItem != null)
        {
            icon.transform.localPosition = new Vector3(1, 25, -1);
            name.transform.localPosition = new Vector3(0, -80, -1);

            var lbl = name.GetComponent<UILabel>();
            lbl.pivot = UIWidget.Pivot.Center;

            NGUIUtil.setLblContent(name, mGoodItem.name);

            //icon
            ImageCache.get(this.gameObject, mGoodItem.iconUrl,
                delegate(Texture2D tt, System.Object obj)
                {
                    // The texture's height becomes the x scale and its width the y scale.
                    icon.transform.localScale = new Vector3(tt.height,tt.width,0);
                    NGUIUtil.setTextureContent(icon, tt);
                });

            //mark
            mark.SetActiveRecursively(false);

            //moneyicon
            moneyIcon.SetActiveRecursively(false);

            //show
            show.SetActiveRecursively(false);
            //locked
            locked.SetActiveRecursively(false);

            //light
            light.SetActiveRecursively(false);
            mUpdate = false;

        }
    }
}

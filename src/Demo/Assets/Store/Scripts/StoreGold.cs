/*
 * Builds the store screen, which lists purchasable goods in a grid and opens the matching purchase
 * dialog when an item is selected elsewhere. On the first update it takes the goods list cached by
 * StoreManager or, if there is none, fetches it from the shop server. The list is then filtered
 * and handed to a ShelfGrid through GoodsAdapter, which builds one ShelfItem per entry. Every
 * update also watches the shared LoadingScene.selectGoodItem and consumes it by opening a dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreGold : ScenesBase
{
    public static class StoreItems
    {
        public const string Vip_100 = "Textures/UI/Store/vip_100Material";

        public const string Vip_10 = "Textures/UI/Store/vip_10Material";

        public const string Vip_1 = "Textures/UI/Store/vip_1Material";

        public const string Gold_1000 = "Textures/UI/Store/gold_1000Material";

        public const string Gold_800 = "Textures/UI/Store/gold_800Material";

        public const string Gold_150 = "Textures/UI/Store/gold_150Material";

        public const string Gold_60 = "Textures/UI/Store/gold_60Material";

        public const string Gold_30 = "Textures/UI/Store/gold_30Material";

        public const string Gold_10 = "Textures/UI/Store/gold_10Material";

        public const string Gold_5 = "Textures/UI/Store/gold_5Material";

        public const string Gold_free = "Textures/UI/Store/gold_freeMaterial";
    }

    public const string GOODS_ITEM = "Prefab/NewUI/ShelfItem";

    /// <summary>
    /// Filled either from the StoreManager cache or from the server reply, and read only to build
    /// the grid.
    /// </summary>
    private List<GoodItem> mGoodItems;

    /// <summary>
    /// Cleared after the first update, so each instance loads and builds the list once.
    /// </summary>
    private bool mUpdate = true;

	public override void OnStart()
	{
		AudioMgr.configSceneButtonSound();

        // The mask child must exist, because the result of FindChild is used without a null check;
        // it starts hidden and is handed to StorePayment.
        GameObject mask = gameObject.transform.FindChild("mask").gameObject as GameObject;
        mask.SetActiveRecursively(false);
        gameObject.name = "Pay";
        StorePayment store = gameObject.AddComponent<StorePayment>();
        store.setMaskObj(mask);
	}

    public override void OnUpdate()
    {
        if (mUpdate)
        {
            mGoodItems = StoreManager.GetGoodList();
			if (mGoodItems!=null)
			{
				setupGoodItemList(mGoodItems);
			} 
            else
            {
				// The async fetch builds the grid itself on success; an empty reply, a nonzero
				// code or an error leaves the store with no grid.
				getGoodListItem();
			}
            mUpdate = false;
        }
        // Checked every frame; clearing selectGoodItem right after opening the dialog makes each
        // selection open exactly one dialog.
        if (LoadingScene.selectGoodItem != null)
        {

			// Type 7 opens the VIP confirmation dialog, and every other type opens the general
			// payment dialog.
			if (LoadingScene.selectGoodItem.type.Value == 7) {

                GameObject dialogShelf = (GameObject)Instantiate(Resources.Load("Prefab/NewUI/PayVipDialog"));
                PayVipDialog go = dialogShelf.GetComponent<PayVipDialog>();
                go.goodItem = LoadingScene.selectGoodItem;
                ScenesManager.switchDialogItem(dialogShelf);
                LoadingScene.selectGoodItem = null;
			} else {

                GameObject dialogShelf = (GameObject)Instantiate(Resources.Load("Prefab/NewUI/PaymentDialog"));
                PaymentDialog go = dialogShelf.GetComponent<PaymentDialog>();
                go.setGoodItem(LoadingScene.selectGoodItem);
                ScenesManager.switchDialogItem(dialogShelf);
                LoadingScene.selectGoodItem = null;
			}
		}
    }

    public override bool setupTopTitle(GameObject btn)
    {
        btn.SetActiveRecursively(true);
		NGUIUtil.setSpriteContent(btn, "shangcheng");
        return true;
    }
    //request goodList
	private void getGoodListItem() {
		WeltelixAPI.PropShop.getPropShopList(new RPC.Callback(null, delegate(string res, System.Net.WebHeaderCollection headers)
		{
            if (res != null && res.Length > 0)
            {
                ResultTemplate<List<GoodItem>> result = JsonUtil.DeserializeObject<ResultTemplate<List<GoodItem>>>(res);
                if (result != null && result.code == 0)
                {
                    mGoodItems = result.data;

                    setupGoodItemList(mGoodItems);
                }
            }
		}, delegate(string msg)
		{

		}, delegate()
		{

		}));
	}
	private void setupGoodItemList(List<GoodItem> plist) {
		// Any existing grid is destroyed first, so a rebuild does not leave two grids under this
		// object.
		Transform itemObj =  gameObject.transform.FindChild("ShelfGrid");
		if (itemObj != null) {
			Destroy(itemObj.gameObject);		
		}
		GameObject boardGrid = (GameObject)Instantiate(Resources.Load("Prefab/NewUI/ShelfGrid"));

        List<GoodItem> list = new List<GoodItem>();

        if (plist != null)
        {
            foreach (GoodItem p in plist)
            {

                GoodItemConfig config = p.config == null ? null : JsonUtil.DeserializeObject<GoodItemConfig>(p.config);

                // Only items whose config has an iapProductId are filtered. An id longer than one
                // character drops the item; otherwise types 2 and 8 are dropped. For example, a
                // type 2 item with a one-character id is skipped, while the same item without any
                // config is listed.
                if (p.config != null && config != null && config.iapProductId != null)
                {
                    if (config.iapProductId.Length > 1)
                    {
                        continue;
                    }

                    //金币
                    if (p.type.Value == 2)
                    {
                        continue;
                    }

                    if (p.type.Value == 8)
                    {
                        continue;
                    }
                    
                }
                list.Add(p);
            }
        }

		// With more than 9 items the grid becomes draggable, and zeroing the x and z drag scale
		// lets it move only vertically.
		if (list != null && list.Count > 9) {
			UIDraggablePanel panel = boardGrid.AddComponent<UIDraggablePanel>(); 
			panel.scale.x = 0;
			panel.scale.z = 0;
		}
		boardGrid.name = "ShelfGrid";
		boardGrid.transform.parent = gameObject.transform;
		boardGrid.transform.localPosition = new Vector3(0,75, 0);
		boardGrid.transform.localScale = new Vector3(1,1,1);		
		ShelfGrid shelfGrid =  boardGrid.AddComponent<ShelfGrid>();
		shelfGrid.setTop(-65);
		GoodsAdapter adapter = new GoodsAdapter();

		adapter.setList(list);
		adapter.setGameObject(gameObject);
		
		shelfGrid.setAdapter(adapter);
		shelfGrid.OnUpdate();
	}	

    /// <summary>
    /// Feeds the filtered list to ShelfGrid: getCount gives its size, and getView builds a
    /// ShelfItem bound to one entry and to the store object. setList must be called before
    /// getCount, because mList is read without a null check.
    /// </summary>
    public class GoodsAdapter : ShelfAdapter
    {
		private List<GoodItem> mList;
		private GameObject mGameObject;

        public GoodsAdapter()
        {

        }
        public void setList(List<GoodItem> list)
        {
            mList = list;

        }

        public override int getCount()
        {
            return mList.Count;
        }

		public void setGameObject(GameObject pGameObject) {
			mGameObject = pGameObject;
		}
        public override GameObject getView(int index)
        {
            // A new ShelfItem is instantiated on every call, and nothing is pooled or reused.
            GameObject goodsItem = (GameObject)Instantiate(Resources.Load(GOODS_ITEM));
            GoldGoodsItem itemDialog = goodsItem.AddComponent<GoldGoodsItem>();
            GoodItem goodItem = mList[index];
            itemDialog.setGoodItem(goodItem);
			itemDialog.setGameObject(mGameObject);
            return goodsItem;
        }
    }
}

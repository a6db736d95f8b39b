/*
 * Runs the store screen: it shows the account's balance0, builds a grid of goods for the selected
 * tab and drives several payment flows. Start loads the goods list. Update, once per enable, opens
 * the tab chosen by the static storeType, and each tab method sets the tab graphics and calls
 * setupList with a goods type. Each payment flow creates a server order and records it in the
 * current* fields, then hands off to a native or SDK payment step. In two of the flows, a later
 * result method commits the order and adds the good's value to balance0 locally.
 */
using System;
using static WeltelixAPI;
using System.Collections.Generic;
using UnityEngine;

public class GameStore2 : MonoBehaviour
{

    /// <summary>
    /// Item objects created by setupList, kept so that destoryAllItems can remove them before a
    /// rebuild.
    /// </summary>
    private List<GameObject> mAwardItems = new List<GameObject>();

    /// <summary>
    /// Balance label. It is also handed to each item and refreshed after a purchase.
    /// </summary>
    public GameObject myPrice;

    public GameObject rmbSpriteButton;
    public GameObject goldSpriteButton;

    public GameObject rmbSelectBg;
    public GameObject goldSelectBg;


    public GameObject jiaziSpriteButton;

    public GameObject jiaziSelectBg;


    private List<GoodItem> mGoodItems;


    public GameObject mGOPanelList;

    public GameObject firstRecharge;

    /// <summary>
    /// Static tab choice, read on each enable: 0, 1 or 2 selects toRmb, toGold or toJiazi. Any
    /// other value builds no list.
    /// </summary>
    public static int storeType = 0;


    // Use this for initialization
    void Start()
    {

        AudioMgr.configSceneButtonSound();

        Account account = UserManager.getAccount();

        // balance0 is nullable, and a missing value shows as 0.
        long zuanshi = account.balance0 == null ? 0 : (long)account.balance0.Value;

        NGUIUtil.setLblContent(myPrice, zuanshi + "");


        mGoodItems = StoreManager.GetGoodList();



        NGUIUtil.setSpriteContent(firstRecharge, "kb");

        firstRecharge.SetActiveRecursively(false);

        showNewGuide();


    }

    bool mUpdate = true;


    // Update is called once per frame
    void Update()
    {

        // Builds the list once per enable, and only after mGoodItems is non-null; until then the
        // check repeats every frame.
        if (mUpdate && mGoodItems != null)
        {



            if (storeType == 0)
            {
                toRmb();
            }

            if (storeType == 1)
            {
                toGold();
            }

            if (storeType == 2)
            {
                toJiazi();
            }


            mUpdate = false;

        }
    }

    void OnEnable()
    {
        // Re-arms the one-time build, so showing the store again rebuilds the current tab.
        mUpdate = true;
    }

    // 创建列表
    void setupList(List<GoodItem> list, int type)
    {

        // Old items are cleared first, so any early return below leaves an empty list.
        destoryAllItems();

        // Nothing is built while this object is inactive, the container is missing or the list is
        // empty.
        if (mGOPanelList == null || list == null || list.Count <= 0 || ! 

            gameObject.active)
        {
            return;
        }

        foreach (GoodItem item in list)
        {

            // Skips null entries and goods whose nullable type is unset or differs from the tab's
            // type.
            if (item == null) continue;

            if (item.type == null) continue;

            if (item.type != type) continue;


            GameObject game = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/NewUI2/GameStoreItem"));

            GameStoreItem2 gameStoreItem = game.GetComponent<GameStoreItem2>();



            gameStoreItem.setGoodItem(item);
            gameStoreItem.setMyPrice(myPrice);
            gameStoreItem.setTagert(gameObject);

            // The item's config JSON supplies the order number used in the object's name. For
            // example, order 3 gives item_3.
            GoodItemConfig config = JsonUtil.DeserializeObject<GoodItemConfig>(item.config);

            game.name = "item_" + config.order;

            // Parented under the grid and reset to the origin at unit scale; the grid reposition
            // below does the actual placement.
            game.transform.parent = mGOPanelList.transform;
            game.transform.localPosition = new Vector3(0, 0, 0);
            game.transform.localScale = new Vector3(1, 1, 1);

            mAwardItems.Add(game);

        }

        NGUIUtil.repositionGridList(mGOPanelList);

    }

    void toRmb()
    {

        // The selected tab gets its select background and its -2 sprite, and the other tabs get -1
        // sprites with hidden backgrounds. The first-recharge banner is shown only on this tab.
        rmbSpriteButton.SetActiveRecursively(true);

        rmbSelectBg.SetActiveRecursively(true);

        NGUIUtil.setSpriteContent(rmbSpriteButton, "label-diamond-2");

        goldSpriteButton.SetActiveRecursively(true);

        goldSelectBg.SetActiveRecursively(false);

        NGUIUtil.setSpriteContent(goldSpriteButton, "label-species-1");
        


        jiaziSpriteButton.SetActiveRecursively(true);

        jiaziSelectBg.SetActiveRecursively(false);

        NGUIUtil.setSpriteContent(jiaziSpriteButton, "label-clamp-1");



        NGUIUtil.setSpriteContent(firstRecharge, "shouchongshuangbei1");

        firstRecharge.SetActiveRecursively(true);

        // The goods type depends on the app channel prefix: one prefix lists type 9, another lists
        // type 10, and any other or null channel lists type 0.
        if (Platform.App.getAppChannel() != null && Platform.App.getAppChannel().ToLower().StartsWith("113000000")) 
            setupList(mGoodItems, 9);
        else if (Platform.App.getAppChannel() != null && Platform.App.getAppChannel().ToLower().StartsWith("113100340"))
            setupList(mGoodItems, 10);
        else
            setupList(mGoodItems, 0);

    }

    void toGold()
    {

        // Same pattern as toRmb with this tab selected. It hides the banner and lists type 1
        // goods.
        goldSpriteButton.SetActiveRecursively(true);

        goldSelectBg.SetActiveRecursively(true);

        NGUIUtil.setSpriteContent(goldSpriteButton, "label-species-2");



        rmbSpriteButton.SetActiveRecursively(true);

        rmbSelectBg.SetActiveRecursively(false);

        NGUIUtil.setSpriteContent(rmbSpriteButton, "label-diamond-1");



        jiaziSpriteButton.SetActiveRecursively(true);

        jiaziSelectBg.SetActiveRecursively(false);

        NGUIUtil.setSpriteContent(jiaziSpriteButton, "label-clamp-1");


        NGUIUtil.setSpriteContent(firstRecharge, "kb");

        firstRecharge.SetActiveRecursively(false);

        setupList(mGoodItems, 1);

    }

    //娃娃机
    void toJiazi()
    {

        // Same pattern for the third tab, listing type 7 goods. doRefresh also ends up here.
        jiaziSpriteButton.SetActiveRecursively(true);

        jiaziSelectBg.SetActiveRecursively(true);

        NGUIUtil.setSpriteContent(jiaziSpriteButton, "label-clamp-2");


        goldSpriteButton.SetActiveRecursively(true);

        goldSelectBg.SetActiveRecursively(false);

        NGUIUtil.setSpriteContent(goldSpriteButton, "label-species-1");



        rmbSpriteButton.SetActiveRecursively(true);

        rmbSelectBg.SetActiveRecursively(false);

        NGUIUtil.setSpriteContent(rmbSpriteButton, "label-diamond-1");


        NGUIUtil.setSpriteContent(firstRecharge, "kb");

        firstRecharge.SetActiveRecursively(false);

        setupList(mGoodItems, 7);

    }


    // 显示商城新手引导
    public void showNewGuide()
    {

        // Opens the store guide dialog only when NewGuide2 says it should show and the prefab
        // loads.
        if (NewGuide2.shouldShow("GameStore", "GameStore1"))
        {
            GameObject prefab = Util.LoadPrefab("Prefab/NewGuide2/GameStoreGuide2");
            if (prefab != null)
            {
                ScenesManager2.showDialog(prefab, false);
            }
        }
    }

    // 销毁所有列表项
	public void destoryAllItems()
	{
		if (mAwardItems != null && mAwardItems.Count > 0)
		{
			foreach (GameObject game in mAwardItems)
			{				
				// Detach before destroying, because Destroy is deferred to the end of the frame.
				// Without this, a grid reposition in the same frame would still count the old
				// items.
				game.transform.parent = null;
				GameObject.Destroy(game);
			}
			mAwardItems.Clear();
		}
	}

    void back()
    {
        ScenesManager2.goBack();
    }

    public void doRefresh()
    {
        // Reloads the goods and always switches to the toJiazi tab, whatever storeType holds. A
        // null list leaves the current items in place.
        mGoodItems = StoreManager.GetGoodList();
        if (mGoodItems != null)
        {
            toJiazi();
        }
    }


    public void openIap(string iapProductId)
    {
        Debug.Log("openIap " + iapProductId);
        Platform.Pay.startPayByIap(iapProductId);
    }

    /// <summary>
    /// State of the single pending purchase. It is written when an order is created and read when
    /// its result arrives, so a second order before the first result overwrites it. currentOtherId
    /// is always -1 in this class.
    /// </summary>
    GoodItem currentItem;
    string currentOrderId = string.Empty;
    int currentGoodId = -1;
    long currentOtherId = -1;

    public void showIap(GoodItem mGoodItem)
    {
        gameObject.name = "Pay";

        // Creates a server order for the good. Only a zero code with an order id opens the native
        // purchase for the returned product id and records the order; any other reply is dropped
        // without notice.
        WeltelixAPI.Pay.iapCreateOrder(mGoodItem.id.Value, -1, new RPC.Callback(null, delegate (String res, System.Net.WebHeaderCollection headers)
        {
            Debug.Log("showIap ing " + res);
            if (res != null && res.Length > 0)
            {
                IapCreateOrderResult result = JsonUtil.DeserializeObject<IapCreateOrderResult>(res);
                if (result != null)
                {
                    if (result.code == 0 && result.data != null && result.data.orderId != null)
                    {
                        Debug.Log("openIap：" + result.data.orderId + "," + result.data.iapProductId);
                        openIap(result.data.iapProductId);
                        currentOrderId = result.data.orderId;
                        currentGoodId = mGoodItem.id.Value;
                        currentOtherId = -1;
                        currentItem = mGoodItem;
                    }
                }
            }
        }, null, null));
    }

    /// <summary>
    /// OnIapStart and OnIapProcessing only log.
    /// </summary>
    public void OnIapStart(string result)
    {
        Debug.Log("Unity OnIapStart：" + result);
    }

    public void OnIapProcessing(string result)
    {
        Debug.Log("Unity OnIapProcessing：" + result);
    }

    public void OnIapResult(string receiptData)
    {
        Debug.Log("Unity OnIapResult：" + receiptData);

        // Commits the recorded order with the receipt. The balance changes only when the reply has
        // a zero code.
        WeltelixAPI.Pay.iapCommitOrder(currentOrderId, currentGoodId, currentOtherId, receiptData, new RPC.Callback(null, delegate (String res, System.Net.WebHeaderCollection headers)
        {
            Debug.Log("iapCommitOrder:" + res);
            if (res != null && res.Length > 0)
            {
                Result result = JsonUtil.DeserializeObject<Result>(res);
                if (result != null)
                {
                    if (result.code == 0)
                    {
                        // The first reward doubles the credit and is then marked used. A good of
                        // 60 adds 120 the first time and 60 after that.
                        if (UserManager.isFirstReward())
                        {
                            long balance0 = (long)currentItem.good.Value * 2;
                            Account account = UserManager.getAccount();
                            account.balance0 = account.balance0 + balance0;
                            UserManager.setFirstReward();
                        }
                        else
                        {
                            long balance0 = (long)currentItem.good.Value;
                            Account account = UserManager.getAccount();
                            account.balance0 = account.balance0 + balance0;
                        }

                        // The label shows the locally updated balance, not a value read back from
                        // the server.
                        NGUIUtil.setLblContent(myPrice, UserManager.getAccount().balance0 + "");

                        Platform.App.showToast("提示", "购买成功", "确定");
                    }
                }
            }
        }, null, null));
    }

    /// <summary>
    /// Failure is only logged. The recorded order stays until the next order overwrites it.
    /// </summary>
    public void OnIapFailed(string result)
    {
        Debug.Log("Unity OnIapFailed result：" + result);

    }

    public void showXiaomi(GoodItem mGoodItem)
    {
        gameObject.name = "Pay";

        // Here a single delegate handles the reply. Order state is saved before the payment call,
        // which receives the order id, the price as text and payXiaomi as a callback name.
        WeltelixAPI.Pay.xiaomiCreateOrder(mGoodItem.id.Value, -1, new RPC.Callback(delegate (String res, System.Net.WebHeaderCollection headers)
        {

            if (res != null && res.Length > 0)
            {
                ThirdInfoResult result = JsonUtil.DeserializeObject<ThirdInfoResult>(res);
                if (result != null)
                {
                    if (result.code == 0 && result.data != null)
                    {
                        currentOrderId = result.data.orderId;
                        currentGoodId = mGoodItem.id.Value;
                        currentOtherId = -1;
                        currentItem = mGoodItem;
                        Platform.App.payXiaomi(result.data.orderId, mGoodItem.price.Value + "", "payXiaomi");
                    }
                }
            }
        }));
    }

    public void onPayXiaomi(string result)
    {

        Debug.Log("Unity onPayXiaomi result：" + result);

        // Commits without reading the result string, and on a zero code credits the good's value
        // once, with no first-reward doubling.
        WeltelixAPI.Pay.xiaomiCommitOrder(currentOrderId, currentGoodId, currentOtherId, new RPC.Callback(null, delegate (String res, System.Net.WebHeaderCollection headers)
        {
            Debug.Log("xiaomiCommitOrder:" + res);
            if (res != null && res.Length > 0)
            {
                Result commitResult = JsonUtil.DeserializeObject<Result>(res);
                if (commitResult != null)
                {
                    if (commitResult.code == 0)
                    {
                        long balance0 = (long)currentItem.good.Value;
                        Account account = UserManager.getAccount();
                        account.balance0 = account.balance0 + balance0;
                        NGUIUtil.setLblContent(myPrice, UserManager.getAccount().balance0 + "");

                        ScenesManager.showToast(gameObject, "恭喜，购买成功!", 3, new Vector3(0, 0, 0), "xiaoxiong");
                    }
                }
            }
        }, null, null));
    }


    public void showUCPay(GoodItem item)
    {
        // Creates an order, then opens the SDK payment with the price as a float, the server id,
        // the nickname twice and the level as text. Order state is saved only after that call.
        WeltelixAPI.Pay.ucCreateOrder((int)item.id, -1, new RPC.Callback(delegate (string res, System.Net.WebHeaderCollection headers)
        {

            if (res != null && res.Length > 0)
            {

                ThirdInfoResult result = JsonUtil.DeserializeObject<ThirdInfoResult>(res);

                if (result != null)
                {
                    if (result.code == 0 && result.data != null)
                    {
                        UCGameSdk.pay(false, (float)item.price.Value, UCConfig.serverid, UserManager.getUser().nickname, UserManager.getUser().nickname, UserManager.getUserLevel() + "", result.data.orderId);

                        currentOrderId = result.data.orderId;
                        currentGoodId = ((int)item.id);
                        currentOtherId = -1;
                        currentItem = item;

                    }

                }
            }
        }));
    }

    /// <summary>
    /// Only logs the amount; no commit or balance change follows from this method.
    /// </summary>
    public void onPayUCCallback(float amount)
    {
        Debug.Log("onPayUCCallback-amount: " + amount);
    }


}

/*
 * Payment choice dialog for one good item: one path creates an order through the pay API and hands
 * it to the platform binding, the other opens the card selection dialog. Start or OnStart renames
 * the object, adds a StorePayment component and hides the waiting overlay. The mWapUpdate flag
 * keeps a second order request from starting while one is still waiting for a reply.
 */
using UnityEngine;

public class PaymentDialog : ScenesBase
{
    private GoodItem mGoodItem;
    public GameObject watingObj;
    /// <summary>
    /// Platform code sent with wapCreateOrder; Start and OnStart set it to 1.
    /// </summary>
    private int wapPlatform;
    /// <summary>
    /// True when no order request is waiting for a reply; doZfb clears it and the reply callbacks
    /// set it again.
    /// </summary>
    private bool mWapUpdate = true;

    /// <summary>
    /// Adds a StorePayment component each time it runs, and OnStart does the same.
    /// </summary>
    void Start() {
        wapPlatform = 1;
        gameObject.name = "Pay";
        StorePayment store = gameObject.AddComponent<StorePayment>();

        watingObj.SetActiveRecursively(false);
    }
    public void OnStart()
    {
        wapPlatform = 1;
        gameObject.name = "Pay";
        StorePayment store = gameObject.AddComponent<StorePayment>();

        watingObj.SetActiveRecursively(false);
    }
    /// <summary>
    /// Starts an order only if a good item is set and no earlier request is still waiting for a
    /// reply.
    /// </summary>
    public void doZfb()
    {
        Debug.Log("doZfb:" + mGoodItem.price);

        StorePayment store = gameObject.GetComponent<StorePayment>();

        if (mGoodItem != null)
        {
            if (mWapUpdate)
            {
                mWapUpdate = false;
                wapCreateOrder(mGoodItem);
            }
        }
        else
        {
            showToast("创建订单失败，请重试", "xiaoxiong_2");
        }
    }
    /// <summary>
    /// Opens the card selection dialog with the current good item, the path that leads to
    /// InputCardDialog.
    /// </summary>
    public void doSjCard()
    {
        GameObject dialogShelf = (GameObject)Instantiate(Resources.Load("Prefab/NewUI/SelectCardDialog"));
        SelectCardDialog go = dialogShelf.GetComponent<SelectCardDialog>();
        go.setGoodItem(mGoodItem);
        ScenesManager.switchDialogItem(dialogShelf);

    }
	public void doBack() 
	{
		Debug.Log("doBack");
	}
	public void doClose() 
	{
		hideDialog();	
	}
    public void setGoodItem(GoodItem p) {
        mGoodItem = p;
    }
    
    // Request call.
    public void wapCreateOrder(GoodItem goodItem)
    {

        // Sends the good item id, a fixed -1 and wapPlatform; the start and end callbacks do
        // nothing.
        WeltelixAPI.Pay.wapCreateOrder(goodItem.id.Value, -1, wapPlatform, new RPC.Callback(delegate()
        {
        }, delegate(string res, System.Net.WebHeaderCollection headers)
        {
            Debug.Log("wapCreateOrder:" + res);
            // Cleared as soon as any reply comes back, so an empty or failed reply still allows a
            // new attempt.
            mWapUpdate = true;
            if (res != null && res.Length > 0)
            {
                AlipayCreateOrderResult result = JsonUtil.DeserializeObject<AlipayCreateOrderResult>(res);
                if (result != null && result.code == 0 && result.data != null && result.data.order != null)
                {
                    // A valid order string is passed on to the platform binding with the open type
                    // constant, -1 and an empty string.
                    Platform.Binding.startBinding(result.data.order, Constants.Binding.TYPE_OPEN_QQ, -1, string.Empty);
                    mWapUpdate = true;
                }
                else
                {
                    ScenesManager.showToast(gameObject, "创建订单失败!", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
                }
            }

        }, delegate(string msg)
        {
            // Network error: allow a new request and show the order failure toast.
            mWapUpdate = true;
            ScenesManager.showToast(gameObject, "创建订单失败!", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
        }, delegate()
        {
        }));
    }

}

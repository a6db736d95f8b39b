/*
 * Shows the user's VIP status and offers VIP goods for purchase. On start it loads the goods list,
 * from the store cache or else from the shop server, and picks type 5 and 7 goods by their good
 * value. It then adds a StorePayment to its own object and fills the two labels. joinYear buys the
 * good picked as the year item by opening a payment dialog chosen by the good's type. It does
 * nothing while the list is loading or when the list has no such good.
 */
using System.Collections.Generic;
using UnityEngine;



public class VipBaoyueDialog : ScenesBase
{
	
	
	public GameObject labelVipStatus;
	public GameObject labelVipType;
	
	/// <summary>
	/// Stays null until the cached list is found or the server fetch succeeds.
	/// </summary>
	List<GoodItem> mGoodItems =  null;
	
	/// <summary>
	/// Set by forGoodItems from good values 1, 10 and 100; each stays null until a matching item is
	/// seen.
	/// </summary>
	GoodItem goodItemDay;
	GoodItem goodItemMoon;
	GoodItem goodItemYear;

	void Start()
	{
		initGoodItems();
		
		gameObject.name = "Pay";		
		StorePayment fStorePay = gameObject.AddComponent<StorePayment>();
		
		long expire = UserManager.getUserVipExpire();
		
		// Treats expire as milliseconds and truncates to whole days: 259,199,999 gives 2, and
		// 259,200,000 gives 3.
		long joinDay = expire / 1000 / 60 / 60 / 24;
		
		NGUIUtil.setLblContent(labelVipType, "包月会员");
		NGUIUtil.setLblContent(labelVipStatus, "距离到期还有" + joinDay + "天");
	}
	
	public void OnStart()
	{
		initGoodItems();
		
		gameObject.name = "Pay";		
		StorePayment fStorePay = gameObject.AddComponent<StorePayment>();
		
		long expire = UserManager.getUserVipExpire();
		
		long joinDay = expire / 1000 / 60 / 60 / 24;
		
		NGUIUtil.setLblContent(labelVipType, "包月会员");
		NGUIUtil.setLblContent(labelVipStatus, "距离到期还有" + joinDay + "天");
	}

	/// <summary>
	/// goodItemYear may still be null right after start, because the server fetch fills it later.
	/// </summary>
	public void joinYear()
	{
		Debug.Log("joinYear:"+ goodItemYear);

		if (null != goodItemYear) {
			payGoodItem (goodItemYear);
		}
	}
	
	public void doClose()
	{
		ScenesBase.hideDialog();
	}
	
	
	/// <summary>
	/// A cached list is used at once. Otherwise the fetch is asynchronous and has no failure
	/// handlers, so a failed request or a non-zero code leaves all three good fields null.
	/// </summary>
	void initGoodItems()
	{
		mGoodItems = StoreManager.GetGoodList();		
		if (null != mGoodItems)
		{
			forGoodItems(mGoodItems);
		}
		else
		{		
			WeltelixAPI.PropShop.getPropShopList(new RPC.Callback(null, (res, headers) =>
	        {
	            if (null != res && res.Length > 0)
	            {
	                ResultTemplate<List<GoodItem>> data = JsonUtil.DeserializeObject<ResultTemplate<List<GoodItem>>>(res);
	                if (null != data && 0 == data.code)
	                {
						mGoodItems = data.data;
						forGoodItems(mGoodItems);
	                }
	            }
	
	        }, null, null));
	    }
	}
	
	/// <summary>
	/// Items whose type is not 5 or 7, or whose good value is not 1, 10 or 100, are ignored. A
	/// later item with the same value overwrites an earlier one.
	/// </summary>
	void forGoodItems(List<GoodItem> plist)
	{
		foreach (GoodItem item in plist)
        {
            if (null != item)
            {
                if (null != item.type && (5 == item.type.Value || 7 == item.type.Value))
                {
                    if (item.good.Value == 1.0)
                    {
                        goodItemDay = item;
                    }

                    if (item.good.Value == 10.0)
                    {
                        goodItemMoon = item;
                    }

                    if (item.good.Value == 100.0)
                    {
                        goodItemYear = item;
                    }

                }
            }
        }
	}
	
	/// <summary>
	/// A type 7 good needs balance0 of at least its price: a balance of 50 against a price of 100
	/// shows a toast, and a balance of 100 opens PayVipDialog. Other types open PaymentDialog with
	/// the good item.
	/// </summary>
	void payGoodItem(GoodItem mGoodItem)
    {	
        if (7 == mGoodItem.type.Value)
        {
            Account account = UserManager.getAccount();
            if (account.balance0.Value < mGoodItem.price.Value)
            {
                ScenesManager.showToast(gameObject, "金币不足，购买会员失败", 3, new Vector3(0f, 0f, 0f), "xiaoxiong_2");
            }
            else
            {
                GameObject goPayDialog = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/NewUI/PayVipDialog"));
                PayVipDialog fPayVipDialog = goPayDialog.GetComponent<PayVipDialog>();
                fPayVipDialog.goodItem = mGoodItem;

                ScenesManager.switchDialogItem(goPayDialog);
            }
        }
        else if (isPlatform91())
        {
            Debug.Log("android pay isPlatform91");
            GameObject goPayDialog = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/NewUI/PayFor91Dialog"));
            PayFor91 fPayFor91 = goPayDialog.GetComponent<PayFor91>();
            fPayFor91.setGoodItem(mGoodItem);

            ScenesManager.switchDialogItem(goPayDialog);
        }
        else
        {
            GameObject goPayDialog = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/NewUI/PaymentDialog"));
            PaymentDialog fPaymentDialog = goPayDialog.GetComponent<PaymentDialog>();
            fPaymentDialog.setGoodItem(mGoodItem);

            ScenesManager.switchDialogItem(goPayDialog);
        }
    }
    
    void payVip(GoodItem goodItem)
    {
    	WeltelixAPI.PropShop.payVip(goodItem.id.Value, new RPC.Callback(null, (res, headers) =>
        {        	
        	Debug.Log("payVip:" + res);
            if (null != res && res.Length > 0)
            {
                Result data = JsonUtil.DeserializeObject<Result>(res);
                if (null != data && 0 == data.code)
                {
                    UserManager.updateAccount();
                    
                    string str = string.Empty;
                    if (1.0 == goodItem.good.Value)
                    {
                        str = "体验会员";
                    }
                    if (10.0 == goodItem.good.Value)
                    {
                        str = "包月会员";                        
                    }
                    if (100.0 == goodItem.good.Value)
                    {
                        str = "终身会员";
                    }
                   	ScenesManager.showToast(gameObject, "恭喜你，购买会员成功", 3, new Vector3(0f, 0f, 0f), "xiaoxiong");
                }
                else
                {
                    ScenesManager.showToast(gameObject, "购买会员失败", 3, new Vector3(0f, 0f, 0f), "xiaoxiong_2");
                }
            }
            else
            {
                ScenesManager.showToast(gameObject, "购买会员失败", 3, new Vector3(0f, 0f, 0f), "xiaoxiong_2");
            }

        }, (msg) =>
        {
            ScenesManager.showToast(gameObject, "购买会员失败", 3, new Vector3(0f, 0f, 0f), "xiaoxiong_2");

        }, () =>
        {
        
        }));
    }
    
     private bool isPlatform91()
    {
        bool istmp = false;

        return istmp;
    }
}

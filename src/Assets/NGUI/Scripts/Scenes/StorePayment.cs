/*
 * Handles store purchases: exchanging balance for coins through one server call, and paying for
 * goods through Alipay or in-app purchase. Each paid flow creates an order on the server, hands it
 * to the platform layer, and commits the platform's result back to the server. Platform outcomes
 * arrive through the public On* methods, which report by toast and often close the dialog. A mask
 * with an optional label is shown while a request runs and hidden as results come in. The in-app
 * flow stores the order from showIap in fields that OnIapResult reads later, and mType, set by
 * setType, decides whether a successful purchase also adds VIP count.
 */
using UnityEngine;



public class StorePayment : ScenesBase
{
	
	/// <summary>
	/// Shown over the UI while a request runs. Every use checks it for null, so without setMaskObj
	/// no mask appears and the flows still run.
	/// </summary>
	public GameObject mGOMaskObj ;
	/// <summary>
	/// Progress text target under the mask. It is only assigned by setMaskObj, when the mask has a
	/// child named "label".
	/// </summary>
	public GameObject mGOLodingLable ;
	
	/// <summary>
	/// Order id from the last successful showIap, read by OnIapResult. Until showIap succeeds, a
	/// receipt is committed with this empty id and with -1 for both goods ids.
	/// </summary>
	private string currentOrderId = string.Empty;
    private int currentGoodId = -1;
	private long currentOtherId = -1;

	/// <summary>
	/// Only the value 5 is checked: after a successful Alipay or in-app commit it adds 3 to the VIP
	/// count. It defaults to 0 if setType is never called.
	/// </summary>
	private int mType ;
	
	/// <summary>
	/// Looks up a direct child named "label". If the mask is null or has no such child, the label
	/// field keeps whatever it held before.
	/// </summary>
	public void setMaskObj(GameObject gOMaskObj)
	{
		mGOMaskObj = gOMaskObj ;
		if (null != mGOMaskObj)
		{
			Transform tagLable = mGOMaskObj.transform.FindChild("label");
			if (null != tagLable)
			{
				mGOLodingLable = tagLable.gameObject;
			}
		}
	}
	
	public void setType(int type)
	{
		mType = type ;
	}
	
	/// <summary>
	/// The start callback shows the mask with loading text. goodPrice is used only in the success
	/// toast, not sent to the server.
	/// </summary>
	public void paySilver(int id, double goodPrice)
    {
        WeltelixAPI.Account.transBalance(id, new RPC.Callback(() =>
        {
            if (null != mGOMaskObj)
            {
                mGOMaskObj.SetActiveRecursively(true);
                if (null != mGOLodingLable)
                {
                    NGUIUtil.setLblContent(mGOLodingLable, "正在兑换金币 . . .");

                }
            }

        }, (string res, System.Net.WebHeaderCollection headers) =>
        {
            if (null != res && res.Length > 0)
            {
                Debug.Log("StorePayment:" + res);
                GetPaySilverResult data = JsonUtil.DeserializeObject<GetPaySilverResult>(res);
                // Success needs both the outer and the inner code to be 0. With outer 0 and inner
                // 5, none of the three branches matches, so no toast shows and the mask is not
                // hidden here.
                if (null != data && 0 == data.code && 0 == data.data.code)
                {
                    if (null != mGOMaskObj)
                    {
                        mGOMaskObj.SetActiveRecursively(false);
                    }

                    UserManager.updateAccount();
                    showToast("恭喜，兑换到" + goodPrice + "金币", "xiaoxiong");
                }
                else if (null != data && 13 == data.code)
                {
                    if (null != mGOMaskObj)
                    {
                        mGOMaskObj.SetActiveRecursively(false);
                    }
                    showToast("每天只能兑换一次", "xiaoxiong_2");
                }
                else if (null != data && 20 == data.code)
                {
                    if (null != mGOMaskObj)
                    {
                        mGOMaskObj.SetActiveRecursively(false);
                    }
                    showToast("钱币不够了", "xiaoxiong_2");
                }
            }

        },(string msg)=>
        {
            if (null != mGOMaskObj)
            {
                mGOMaskObj.SetActiveRecursively(false);
            }

            showToast("兑换失败!", "xiaoxiong_2");

        },()=>
        {
            if (null != mGOMaskObj)
            {
                mGOMaskObj.SetActiveRecursively(false);
            }
        }));
    }

    /// <summary>
    /// Switches to fullscreen at the current width and height, then starts the Alipay flow with
    /// otherId -1.
    /// </summary>
    public void payGold(int id)
    {
    	Screen.SetResolution(Screen.width,Screen.height,true);
        showAlipay(id, -1);
    }

    /// <summary>
    /// On a valid order the mask stays up, since only a later failure or commit result hides it. A
    /// create failure hides the mask, toasts and closes the dialog. An empty response does nothing.
    /// </summary>
    public void showAlipay(int goodId, long otherId)
    {
        WeltelixAPI.Pay.alipayCreateOrder(goodId, otherId,new RPC.Callback(()=>
        {
        	if (null != mGOMaskObj)
            {
                mGOMaskObj.SetActiveRecursively(true);
                if (null != mGOLodingLable)
                {
                    NGUIUtil.setLblContent(mGOLodingLable, "正在处理订单 . . .");

                }
            }
		},(string res, System.Net.WebHeaderCollection headers)=>
		{
			if (null != res && res.Length > 0)
            {
                AlipayCreateOrderResult data = JsonUtil.DeserializeObject<AlipayCreateOrderResult>(res);
                // The order string must be present; code 0 with a null order is treated as a
                // failed create.
                if (null != data && 0 == data.code && null != data.data && null != data.data.order)
                {
                    openAlipay(data.data.order);

                } else
                {
                    if (null != mGOMaskObj)
                    {
                        mGOMaskObj.SetActiveRecursively(false);
                    }

                    showToast("创建订单失败!", "xiaoxiong_2");
                    ScenesBase.hideDialog();
                }
			}

		},(string msg)=>
		{		
			if (null != mGOMaskObj)
            {
                mGOMaskObj.SetActiveRecursively(false);
            }

			showToast("创建订单失败!", "xiaoxiong_2");
			ScenesBase.hideDialog();
			
		},()=>
		{

		}));
    }


    /// <summary>
    /// Hands the order string to the platform layer. The outcome comes back through OnAlipayFailed
    /// or OnAlipayResult.
    /// </summary>
    public void openAlipay(string orderInfo)
    {
        Platform.Pay.startPayByAlipay(orderInfo);
    }

    public void OnAlipayStart(string result)
    {

    }

    /// <summary>
    /// Hides the mask, toasts and closes the dialog; nothing is sent to the server.
    /// </summary>
    public void OnAlipayFailed(string result)
    {
    	if (null != mGOMaskObj)
        {
            mGOMaskObj.SetActiveRecursively(false);
        }
        
        showToast("购买失败!", "xiaoxiong_2");
        ScenesBase.hideDialog();

    }

    /// <summary>
    /// The commit has no start callback, so the mask left up by showAlipay stays visible until a
    /// result arrives. A failed or cancelled request only hides the mask, with no toast and the
    /// dialog left open.
    /// </summary>
    public void OnAlipayResult(string resDatas)
    {
        Debug.Log("Unity OnAlipayResult：" + resDatas);

        WeltelixAPI.Pay.alipayCommitOrder(resDatas,new RPC.Callback(null,(string res, System.Net.WebHeaderCollection headers)=>
        {
            Debug.Log("alipayCommitOrder:" + res);
            if (null != res && res.Length > 0)
            {
                Result data = JsonUtil.DeserializeObject<Result>(res);
                if (null != data && 0 == data.code)
                {
                    if (null != mGOMaskObj)
                    {
                        mGOMaskObj.SetActiveRecursively(false);
                    }

                    UserManager.updateAccount();
                    // The VIP bonus is added after the account refresh is requested, and only when
                    // mType is 5.
                    if (5 == mType)
                    {
                        UserManager.addVipCount(3);
                    }
                    
                    showToast("购买成功", "xiaoxiong");
                    ScenesBase.hideDialog();
                }
                else
                {
                    if (null != mGOMaskObj)
                    {
                        mGOMaskObj.SetActiveRecursively(false);
                    }

                    showToast("购买失败!", "xiaoxiong_2");

                    ScenesBase.hideDialog();
                }
            }

        },(string str)=>
        {
            Debug.Log("Unity OnAlipayResult OnFailed：" + str);
            if (null != mGOMaskObj)
            {
                mGOMaskObj.SetActiveRecursively(false);
            }

        },()=>
        {
            Debug.Log("Unity OnAlipayResult OnCancelled：");
            if (null != mGOMaskObj)
            {
                mGOMaskObj.SetActiveRecursively(false);
            }
        }));

    }

    /// <summary>
    /// Passes the server-provided product id to the platform's in-app purchase.
    /// </summary>
    public void openIap(string iapProductId)
    {
        Debug.Log("openIap "+ iapProductId);
        Platform.Pay.startPayByIap(iapProductId);

    }

    /// <summary>
    /// The start callback shows the mask with an empty label, which OnIapStart and OnIapProcessing
    /// fill in later.
    /// </summary>
    public void showIap(int goodId, long otherId)
    {

        WeltelixAPI.Pay.iapCreateOrder(goodId, otherId,new RPC.Callback(()=>
        {
        	Debug.Log("begin showIap");
			if (null != mGOMaskObj)
            {
                mGOMaskObj.SetActiveRecursively(true);
                if (null != mGOLodingLable)
                {
                    NGUIUtil.setLblContent(mGOLodingLable, string.Empty);
                }
            }

		},(string res, System.Net.WebHeaderCollection headers)=>
		{
			Debug.Log("showIap ing " + res);
			if (null != res && res.Length>0)
            {
                IapCreateOrderResult data = JsonUtil.DeserializeObject<IapCreateOrderResult>(res);
                // Only orderId is checked; iapProductId is passed on to openIap even if it is
                // null.
                if (null != data && 0 == data.code && null != data.data && null != data.data.orderId)
                {
                    Debug.Log("openIap：" + data.data.orderId + "," + data.data.iapProductId);
                    openIap(data.data.iapProductId);
                    // These ids are kept for OnIapResult, which sends them with the receipt. A
                    // second showIap overwrites them.
                    this.currentOrderId = data.data.orderId;
                    this.currentGoodId = goodId;
                    this.currentOtherId = otherId;
                }
                else
                {
                   	if (null != mGOMaskObj)
                    {
                        mGOMaskObj.SetActiveRecursively(false);
                    }

					showToast("创建订单失败!", "xiaoxiong_2");
					ScenesBase.hideDialog();
                }
			}

		},(string msg)=>
		{
			Debug.Log("number 170:" + msg);
			
			if (null != mGOMaskObj)
            {
                mGOMaskObj.SetActiveRecursively(false);
            }

			showToast("创建订单失败!", "xiaoxiong_2");
			ScenesBase.hideDialog();
			
		},()=>
		{
			Debug.Log("end showIap");

		}));
    }

    /// <summary>
    /// Updates only the label text; mask visibility is unchanged.
    /// </summary>
    public void OnIapStart(string result)
    {
        Debug.Log("Unity OnIapStart：" + result);
        if (null != mGOLodingLable)
        {
            NGUIUtil.setLblContent(mGOLodingLable, "正在连接App Store . . . ");
        }
    }

    public void OnIapProcessing(string result)
    {
        Debug.Log("Unity OnIapUiMask：" + result);
        if (null != mGOLodingLable)
        {
            NGUIUtil.setLblContent(mGOLodingLable, "已经连接App Store . . . \n 正在处理订单,请稍候 . . . ");
        }
    }


    /// <summary>
    /// Commits the receipt with the ids stored by showIap. Unlike the Alipay commit, the dialog
    /// stays open on both outcomes.
    /// </summary>
    public void OnIapResult(string receiptData)
    {
        Debug.Log("Unity OnIapResult：" + receiptData);
        WeltelixAPI.Pay.iapCommitOrder(this.currentOrderId, this.currentGoodId, this.currentOtherId, receiptData, new RPC.Callback(null,(string res, System.Net.WebHeaderCollection headers)=>
        {
            Debug.Log("iapCommitOrder:" + res);
            if (null != res && res.Length > 0)
            {
                Result data = JsonUtil.DeserializeObject<Result>(res);
                if (null != data && 0 == data.code)
                {
                    if (null != mGOMaskObj)
                    {
                        mGOMaskObj.SetActiveRecursively(false);
                    }

                    UserManager.updateAccount();
                    
                    if (5 == mType)
                    {
                        UserManager.addVipCount(3);
                    }
                    showToast("购买成功", "xiaoxiong");
                }
                else
                {
                    if (null != mGOMaskObj)
                    {
                        mGOMaskObj.SetActiveRecursively(false);
                    }

                    showToast("购买失败!", "xiaoxiong_2");
                }
            }
        },(string str)=>
        {
            Debug.Log("Unity OnIapResult OnFailed：" + str);
            if (null != mGOMaskObj)
            {
                mGOMaskObj.SetActiveRecursively(false);
            }

        },()=>
        {
            Debug.Log("Unity OnIapResult OnCancelled：");
            if (null != mGOMaskObj)
            {
                mGOMaskObj.SetActiveRecursively(false);
            }

        }));

    }

    /// <summary>
    /// Hides the mask if it is present and toasts the failure; the dialog stays open.
    /// </summary>
    public void OnIapFailed(string result)
    {
        if (null != mGOMaskObj)
        {
            mGOMaskObj.SetActiveRecursively(false);
            
            Debug.Log("Unity OnIapFailed mGOMaskObj not null ：");
        } else {
        	Debug.Log("Unity OnIapFailed mGOMaskObj is null ：" + this.mGOMaskObj);
        }
        Debug.Log("Unity OnIapFailed：" + result);
        
        showToast("购买失败!", "xiaoxiong_2");
      
    }
    
    /// <summary>
    /// The toast is attached to this object at the origin, with 3 as its duration argument.
    /// </summary>
    public void showToast(string toast, string emotion = "xiaoxiong")
	{
		ScenesManager.showToast(gameObject,toast,3,new Vector3(0f,0f,0f),emotion);
	}

}

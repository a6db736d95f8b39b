/*
 * Shows a dialog where the player picks a payment channel for one good, then runs the purchase as
 * a chain of asynchronous requests. Each choice shows the mask and asks the game server to create
 * an order. The order data is then sent to a third-party service. On the mo9 path, the link from
 * that reply is opened directly. The other paths first fetch a pay id and time, then build a
 * signed query string and open it. If order creation fails, a toast appears and the mask is hidden
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net;
using System.Text;

public class GameStoreSelectDialog : MonoBehaviour
{
	/// <summary>
	/// Set by setGoodItem. Every payment handler reads its id and price, so it must be set before
	/// any of them runs.
	/// </summary>
	GoodItem mGoodItem;

	public GameObject mask;
	public GameObject label;


	public void setGoodItem(GoodItem goodItem)
	{
		mGoodItem = goodItem;
	}

	// Use this for initialization
	void Start ()
	{
		// The mask is shown once a payment starts and is hidden again only when order creation
		// fails.
		mask.SetActiveRecursively(false);
	}

	void doMo9()
	{
		goPayMo9 (mGoodItem);
		mask.SetActiveRecursively(true);
	}

	void doZfb()
	{
		// These three channels share the same order flow and differ only in the pay type string
		// passed down to the final request.
		createDaChenggOrder("10029", mGoodItem);
		mask.SetActiveRecursively(true);
	}

	void doWy()
	{
		createDaChenggOrder ("wapbank", mGoodItem);
		mask.SetActiveRecursively(true);
	}

	void doCzk()
	{
		createDaChenggOrder ("10030", mGoodItem);
		mask.SetActiveRecursively(true);
	}

	void doClose()
	{
		ScenesManager2.dismissDialog ();
	}

	#region mo9
	void goPayMo9(GoodItem goodItem)
	{
		// The mask stays shown until this callback either moves on to payMo9 or reports failure.
		WeltelixAPI.Pay.mo9CreateOrder (goodItem.id.Value, -1, new RPC.Callback (null, delegate (string res, WebHeaderCollection headers) {
			Debug.Log ("createMo9 ing .." + res);
			if (res != null && res.Length > 0)
			{
				ThirdInfoResult result = JsonUtil.DeserializeObject<ThirdInfoResult> (res);
				// All six fields are required because payMo9 forwards each of them; an empty one
				// is treated like a failed order.
				if (result != null && result.code == 0 && result.data != null && result.data.orderId != null && result.data.orderId.Length > 0 && result.data.url != null && result.data.url.Length > 0 && result.data.cburl != null && result.data.cburl.Length > 0 && result.data.appid != null && result.data.appid.Length > 0 && result.data.loc != null && result.data.loc.Length > 0 && result.data.currency != null && result.data.currency.Length > 0)
				{
					payMo9(goodItem, result.data.url, result.data.orderId, result.data.cburl, result.data.appid, result.data.loc, result.data.currency);
				}
				else
				{
					ScenesManager.showToast (gameObject, "创建订单失败!", 3, new Vector3 (0, 0, 0), "xiaoxiong_2");
					mask.SetActiveRecursively(false);
				}
			}
			else
			{
				ScenesManager.showToast (gameObject, "创建订单失败!", 3, new Vector3 (0, 0, 0), "xiaoxiong_2");
				mask.SetActiveRecursively(false);
			}
		}, null, null));
	}

	void payMo9(GoodItem goods, string url, string orderId, string cburl, string appid, string loc, string currency)
	{
		string name = "mo9";
		Dictionary<string, string> param = new Dictionary<string, string> ();
		param.Add ("model", "1");
		param.Add ("uid", UserManager.getUser ().id.Value + "");
		param.Add ("pkgid", Platform.App.getBundleIdentifier ());
		// The item id gets a prefix here, so id 5 becomes item_5.
		param.Add ("itemid", "item_" + goods.id.Value);
		param.Add ("price", goods.price.Value + "");
		// Only the callback url is URL-encoded; the other values go in as they are.
		param.Add ("cburl", WeltelixAPI.UrlEncode (cburl));
		param.Add ("appid", appid);
		param.Add ("name", goods.name);
		param.Add ("loc", loc);
		param.Add ("currency", currency);

		WeltelixAPI.Third.getThirdInfo(url, name, param, new RPC.Callback(null, delegate(string res, WebHeaderCollection headers){
			Debug.Log("getThirdInfo :" + res);
			ThirdInfoResult result = JsonUtil.DeserializeObject<ThirdInfoResult>(res);
			// A non-empty msg is handed to the binding layer to open. Whatever the reply, the
			// dialog is dismissed afterward.
			if(result != null && result.msg != null && result.msg.Length > 0)
			{
				Platform.Binding.startBinding (result.msg, Constants.Binding.TYPE_OPEN_QQ, -1, string.Empty);
			}
			ScenesManager2.dismissDialog();
		}, null, null));
	}
	#endregion

	#region dacheng
	void createDaChenggOrder(string payType, GoodItem goodItem)
	{
		WeltelixAPI.Pay.daChengCreateOrder (goodItem.id.Value, -1, new RPC.Callback (null, delegate (string res, WebHeaderCollection headers) {
			Debug.Log ("createMo9 ing .." + res);
			if (res != null && res.Length > 0)
			{
				ThirdInfoResult result = JsonUtil.DeserializeObject<ThirdInfoResult> (res);
				// Unlike mo9, this path needs gameid instead of appid, loc and currency. The
				// orderId is checked but not passed on.
				if (result != null && result.code == 0 && result.data != null && result.data.orderId != null && result.data.orderId.Length > 0 && result.data.url != null && result.data.url.Length > 0 && result.data.cburl != null && result.data.cburl.Length > 0 && result.data.gameid != null && result.data.gameid.Length > 0)
				{
					string url = result.data.url;
					string orderId = result.data.orderId;
					string cburl = result.data.cburl;
					string gameid = result.data.gameid;
					goPayDaCheng(payType, gameid, cburl, url, goodItem);
				}
				else
				{
					ScenesManager.showToast (gameObject, "创建订单失败!", 3, new Vector3 (0, 0, 0), "xiaoxiong_2");
					mask.SetActiveRecursively(false);
				}
			}
			else
			{
				ScenesManager.showToast (gameObject, "创建订单失败!", 3, new Vector3 (0, 0, 0), "xiaoxiong_2");
				mask.SetActiveRecursively(false);
			}
		}, null, null));
	}

	void goPayDaCheng(string payType, string gameid, string cburl, string url, GoodItem goodItem)
	{
		string unGamePayUrl = "http://pay.payment-gateway.example/pay";
		string unGamePayName = "getPayid";
		string imei = Platform.App.getIMEI ();
		// Item memo in a loose object form: item id 5 gives {itemId:'itemid_5',itemNum:1}. It is
		// URL-encoded when sent but used raw in the signature.
		string paymemo = "{itemId:'itemid_"+ goodItem.id.Value + "',itemNum:1}";

		Dictionary<string, string> param = new Dictionary<string, string> ();
		param.Add ("gameid", gameid);
		param.Add ("accountid", UserManager.getUser ().id.Value + "");
		param.Add("channel", Platform.App.getAppChannel());
		// The price is formatted with two decimals, so 6 becomes 6.00. The same formatting is
		// repeated for the signature so both values match.
		param.Add ("payprice", goodItem.price.Value.ToString ("f2"));
		param.Add("cburl", WeltelixAPI.UrlEncode(cburl));
		param.Add("imei", imei);
		param.Add("device_type", Platform.App.getDeviceSysName());
		param.Add("device_id", Platform.App.getDeviceModel());
		param.Add("gversion", Platform.App.getAppVersionName());
		param.Add("osversion", Platform.App.getSysName());
		param.Add("payTypeId", payType);
		param.Add ("paymemo", WeltelixAPI.UrlEncode (paymemo));
	
		WeltelixAPI.Third.getThirdInfo(unGamePayUrl, unGamePayName, param, new RPC.Callback(null, delegate(string res, WebHeaderCollection headers){
			Debug.Log("getThirdInfo :" + res);
			ThirdInfoResult result = JsonUtil.DeserializeObject<ThirdInfoResult>(res);
			// Only a reply with both payId and time continues; otherwise no further step is taken.
			if(result != null && result.payId != null && result.payId.Length > 0 && result.time != null && result.time.Length > 0)
			{
				goPayDaChengByPayId(payType, result.payId, gameid, imei, goodItem.price.Value.ToString ("f2"), paymemo, result.time, "YOUR_SIGN_KEY", url);
			}
		}, null, null));
	}

	void goPayDaChengByPayId(string payType, string payId, string gameid, string imei, string payprice, string paymemo, string payTime, string key, string url)
	{
		// The signature is the MD5 of payId, gameid, imei, price, pay time, raw memo and key,
		// joined in that order with no separators. Changing the order or the memo's encoding
		// changes the hash.
		string sign = payId + gameid + imei + payprice + payTime + paymemo + key;
		Debug.Log ("md5 sign :" + Md5.md5(sign));

		Dictionary<string, string> param = new Dictionary<string, string> ();
		param.Add("payTypeId", payType);
		param.Add ("payId", payId);
		param.Add ("paytime", payTime);
		param.Add ("gameid", gameid);
		param.Add ("imei", imei);
		param.Add ("accountid", UserManager.getUser ().id.Value + "");
		param.Add ("payprice", payprice);
		param.Add ("paymemo", WeltelixAPI.UrlEncode (paymemo));
		param.Add ("areaid", "");
		param.Add ("serverid", "");
		param.Add ("roleid", "");
		param.Add ("sign", Md5.md5(sign));

		// Builds key=value pairs joined by &, taken in the dictionary's enumeration order.
		StringBuilder sb = new StringBuilder();
		if (param != null)
		{
			foreach (KeyValuePair<string, string> kvp in param)
			{
				if (sb.Length > 0)
				{
					sb.Append ("&");
				}
				sb.Append (kvp.Key).Append ("=").Append (kvp.Value);
			}
		}

		// The query is appended directly to the server-supplied url, with no ? inserted.
		url = url + sb.ToString();

		Debug.Log ("url:" + url);

		Platform.Binding.startBinding (url, Constants.Binding.TYPE_OPEN_QQ, -1, string.Empty);
		ScenesManager2.dismissDialog();
	}
	#endregion

}

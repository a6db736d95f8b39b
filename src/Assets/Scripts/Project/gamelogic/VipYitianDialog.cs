/*
 * Runs the VIP membership dialog: it shows the member type and the whole hours left, and starts a
 * paid membership purchase. On start it sets the labels, adds a StorePayment component and loads
 * the shop's goods, from the cached StoreManager list or else from an asynchronous shop request.
 * forGoodItems fills the day, month and year item slots that joinYear and payGoodItem read. A
 * purchase opens one of several payment dialogs chosen by item type.
 */
using System;
using System.Net;
using System.Collections.Generic;
using UnityEngine;

public class VipYitianDialog : ScenesBase
{
	public GameObject labelVipStatus;

	public GameObject labelVipType;

	private List<GoodItem> mGoodItems;

	private GoodItem goodItemDay;

	private GoodItem goodItemMoon;

	private GoodItem goodItemYear;

	private static RPC.OnCancelled wl;

	private void Start()
	{
		initGoodItems();
		base.gameObject.name = "Pay";
		StorePayment storePayment = base.gameObject.AddComponent<StorePayment>();
		long userVipExpire = UserManager.getUserVipExpire();
		// Only the hours figure reaches a label: the value is divided as milliseconds and
		// truncated, so 5,400,000 shows 1 hour, not 1.5.
		long ms = userVipExpire / 1000 / 60 / 60 / 24;
		long num = userVipExpire / 1000;
		long ms2 = userVipExpire / 1000 / 60 / 60;
		long num2 = 0L;
		NGUIUtil.setLblContent(labelVipType, "体验会员");
		NGUIUtil.setLblContent(labelVipStatus, "距离到期还有" + ms2 + "小时");
	}

	public void OnStart()
	{
		initGoodItems();
		base.gameObject.name = "Pay";
		StorePayment storePayment = base.gameObject.AddComponent<StorePayment>();
		long userVipExpire = UserManager.getUserVipExpire();
		long ms = userVipExpire / 1000 / 60 / 60 / 24;
		long num = userVipExpire / 1000;
		long ms2 = userVipExpire / 1000 / 60 / 60;
		long num2 = 0L;
		NGUIUtil.setLblContent(labelVipType, "体验会员");
		NGUIUtil.setLblContent(labelVipStatus, "距离到期还有" + ms2 + "小时");
	}

	/// <summary>
	/// When the shop list arrives by request, goodItemYear stays null until the callback runs, and
	/// a tap before then does nothing.
	/// </summary>
	public void joinYear()
	{
		Debug.Log("joinYear:" + goodItemYear);
		if (goodItemYear != null)
		{
			payGoodItem(goodItemYear);
		}
	}

	public void doClose()
	{
		ScenesBase.hideDialog();
	}

	private void initGoodItems()
	{
		mGoodItems = StoreManager.GetGoodList();
		if (mGoodItems != null)
		{
			forGoodItems(mGoodItems);
		}
		else
		{
			// The callback changes the item slots only when the response is non-empty and its code
			// is 0; otherwise the slots keep their current values.
			WeltelixAPI.PropShop.getPropShopList(new RPC.Callback(null, delegate(string res, WebHeaderCollection headers)
			{
				if (res != null && res.Length > 0)
				{
					ResultTemplate<List<GoodItem>> resultTemplate = JsonUtil.DeserializeObject<ResultTemplate<List<GoodItem>>>(res);
					if (resultTemplate != null && resultTemplate.code == 0)
					{
						mGoodItems = resultTemplate.data;
						forGoodItems(mGoodItems);
					}
				}
			}, null, null));
		}
	}

	private void forGoodItems(List<GoodItem> plist)
	{
		foreach (GoodItem item in plist)
		{
			// Only items of type 5 or 7 count; the good value 1, 10 or 100 picks the day, month or
			// year slot, and a later match overwrites an earlier one.
			if (item == null || !item.type.HasValue || (item.type.Value != 5 && item.type.Value != 7))
			{
				continue;
			}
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

	private void payGoodItem(GoodItem mGoodItem)
	{
		// Type 7 is paid from the account's balance0, so it is checked against the price first;
		// isPlatform91 returns false, so other types open PaymentDialog.
		if (mGoodItem.type.Value == 7)
		{
			Account account = UserManager.getAccount();
			if (account.balance0.Value < mGoodItem.price.Value)
			{
				ScenesManager.showToast(base.gameObject, "金币不足，购买会员失败", 3L, default(Vector3), "xiaoxiong_2");
				return;
			}
			GameObject gameObject = Resources.Load("Prefab/NewUI/PayVipDialog") as GameObject;
			GameObject obj = UnityEngine.Object.Instantiate(gameObject) as GameObject;
			PayVipDialog component = obj.GetComponent<PayVipDialog>();
			component.goodItem = mGoodItem;
			ScenesManager.switchDialogItem(obj);
		}
		else if (isPlatform91())
		{
			Debug.Log("android pay isPlatform91");
			GameObject gameObject2 = Resources.Load("Prefab/NewUI/PayFor91Dialog") as GameObject;
			GameObject obj2 = UnityEngine.Object.Instantiate(gameObject2) as GameObject;
			PayFor91 component2 = obj2.GetComponent<PayFor91>();
			component2.setGoodItem(mGoodItem);
			ScenesManager.switchDialogItem(obj2);
		}
		else
		{
			GameObject gameObject3 = Resources.Load("Prefab/NewUI/PaymentDialog") as GameObject;
			GameObject obj3 = UnityEngine.Object.Instantiate(gameObject3) as GameObject;
			PaymentDialog component3 = obj3.GetComponent<PaymentDialog>();
			component3.setGoodItem(mGoodItem);
			ScenesManager.switchDialogItem(obj3);
		}
	}

	private void payVip(GoodItem goodItem)
	{
		// On code 0 the account is refreshed, the VIP level is set to the good value as an int (1,
		// 10 or 100), and updateVipInfo is broadcast. An empty response, a non-zero code and the
		// third delegate all show the failure toast, while the fourth delegate does nothing.
		WeltelixAPI.PropShop.payVip(goodItem.id.Value, new RPC.Callback(null, delegate(string res, WebHeaderCollection headers)
		{
			Debug.Log("payVip:" + res);
			if (res != null && res.Length > 0)
			{
				Result result = JsonUtil.DeserializeObject<Result>(res);
				if (result != null && result.code == 0)
				{
					UserManager.updateAccount(null);
					string text = string.Empty;
					if (goodItem.good.Value == 1.0)
					{
						text = "体验会员";
					}
					if (goodItem.good.Value == 10.0)
					{
						text = "包月会员";
					}
					if (goodItem.good.Value == 100.0)
					{
						text = "终身会员";
					}
					ScenesManager.showToast(base.gameObject, "恭喜你，购买会员成功", 3L, default(Vector3), "xiaoxiong");
					UserManager.setUserVip((int)goodItem.good.Value);
					NGUITools.Broadcast("updateVipInfo");
				}
				else
				{
					ScenesManager.showToast(base.gameObject, "购买会员失败", 3L, default(Vector3), "xiaoxiong_2");
				}
			}
			else
			{
				ScenesManager.showToast(base.gameObject, "购买会员失败", 3L, default(Vector3), "xiaoxiong_2");
			}
		}, delegate
		{
			ScenesManager.showToast(base.gameObject, "购买会员失败", 3L, default(Vector3), "xiaoxiong_2");
		}, delegate
		{
		}));
	}

	private bool isPlatform91()
	{
		bool result = false;
		result = false;
		return result;
	}
}

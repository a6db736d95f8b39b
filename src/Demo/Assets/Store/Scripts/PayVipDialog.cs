/*
 * Asks the user to confirm buying a membership item and then sends the purchase. The goodItem
 * property must be set before Start, which picks the prompt text when good is 1, 10 or 100; any
 * other value leaves the label unchanged. Confirming calls the shop's payVip with the item id.
 * Every outcome ends by hiding the dialog with either a success or a failure toast.
 */
using UnityEngine;
using System.Security.Cryptography;

public class PayVipDialog : ScenesBase
{
    private bool mUpdate = true;

    public GameObject labObj;

    private GoodItem mGoodItem;

    public GoodItem goodItem
    {
        set { mGoodItem = value; }
        get { return mGoodItem; }
    }

    void Start () 
	{
        setTitle();
	}
	
    private void setTitle() {
        if (mGoodItem != null) {
			if (mGoodItem.good == 1) {
				NGUIUtil.setLblContent(labObj,"是否购买体验会员？");
			}
			if (mGoodItem.good == 10) {
				NGUIUtil.setLblContent(labObj,"是否购买包月会员？");
			}
			if (mGoodItem.good == 100) {
				NGUIUtil.setLblContent(labObj,"是否购买终身会员？");
			}
		}
    }
    public void doConfirm()
    {
        payVip(mGoodItem);
    }

    // Payment vip request.
    private void payVip(GoodItem goodItem)
    {
        // goodItem must be non-null here because its id is read without a check; the begin
        // delegate is null, so nothing runs before the request.
        WeltelixAPI.PropShop.payVip(goodItem.id.Value, new RPC.Callback(null, delegate(string res, System.Net.WebHeaderCollection headers)
        {
            Debug.Log("payVip:" + res);
            if (res != null && res.Length > 0)
            {
                Result result = JsonUtil.DeserializeObject<Result>(res);
                // Only code 0 counts as success; an empty reply, another code or the error
                // delegate all lead to the same failure toast.
                if (result != null && result.code == 0)
                {
                    UserManager.updateAccount();
                    string vipType = string.Empty;
					if (goodItem.good == 1) {
						vipType = "体验会员";
					}
					if (goodItem.good == 10) {
						vipType = "包月会员";
					}
					if (goodItem.good == 100) {
						vipType = "终身会员";
					}
                    ScenesManager.showToast(gameObject, "恭喜你，购买会员成功", 3, new Vector3(0, 0, 0), "xiaoxiong");
                    // The good value, such as 10, is cast to int and passed to setUserVip, then
                    // updateVipInfo is broadcast so listening objects can refresh their VIP
                    // display.
                    UserManager.setUserVip((int)goodItem.good);
					NGUITools.Broadcast("updateVipInfo");
                    hideDialog();
                }
                else
                {
                    ScenesManager.showToast(gameObject, "购买会员失败", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
                    hideDialog();
                }
            }
            else {
                ScenesManager.showToast(gameObject, "购买会员失败", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
                hideDialog();
            }
        }, delegate(string msg)
        {
            ScenesManager.showToast(gameObject, "购买会员失败", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
            hideDialog();
            
        }, delegate()
        {

            
        }));
    }
    public void doClose()
    {
        hideDialog();
    }
}

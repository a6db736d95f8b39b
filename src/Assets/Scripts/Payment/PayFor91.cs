/*
 * Runs a two-step payment for one goods item. On start it asks the server to create an order, and
 * if the reply carries an order id it waits 15 seconds and then queries that order once. A failure
 * while creating the order hides the dialog and shows a failure toast. The query step hides the
 * dialog on every path and, on success, refreshes the account. setGoodItem must be called before
 * Start runs, or no order is created.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;

public class PayFor91 : ScenesBase
{
    public GameObject watingLabelObj;

    public GoodItem mGoodItem;

    public void setGoodItem(GoodItem p)
    {
        mGoodItem = p;
    }

    void Start()
    {

        // With no item set, nothing is requested and the dialog is left as it is.
        if (mGoodItem != null)
        {
            Debug.Log("PayFor91..." + mGoodItem.name);
            WeltelixAPI.Pay.nd91ComCreateOrder(mGoodItem.id.Value, -1, new RPC.Callback(delegate()
            {
                Debug.Log("nd91ComCreateOrder pay ..");
            }, delegate(string res, System.Net.WebHeaderCollection headers)
            {

                Debug.Log("nd91ComCreateOrder ing .." + res);
                if (res != null && res.Length > 0)
                {
                    YeepayNonBankcardPayResult payResult = JsonUtil.DeserializeObject<YeepayNonBankcardPayResult>(res);
                    // An order id is used only when code is 0 and the id is non-empty; a null or
                    // unparsable reply, another code or a missing id all count as failure.
                    if (payResult != null && payResult.code == 0 && payResult.data != null && null != payResult.data.orderId && payResult.data.orderId.Length > 0)
                    {
                        // The status is queried once, 15 seconds later; nothing retries a failed
                        // or pending query.
                        StartCoroutine(nd91ComCheckOrderYield(15.0f, payResult.data.orderId));
                    }
                    else
                    {
                        hideDialog();
                        showToast("支付失败", "xiaoxiong_2");
                    }
                }
                else
                {
                    hideDialog();
                    showToast("支付失败", "xiaoxiong_2");
                }
            }, delegate(string res)
            {
                hideDialog();
                showToast("支付失败", "xiaoxiong_2");
            }, delegate()
            {
                Debug.Log("nd91ComCreateOrder end ..");
            }));
        }
    }

    /// <summary>
    /// Must be started with StartCoroutine on this component, since the wait relies on Unity's
    /// coroutine scheduling before the single query runs.
    /// </summary>
    public IEnumerator nd91ComCheckOrderYield(float time, string orderId)
    {
        yield return new WaitForSeconds(time);
        nd91ComCheckOrder(orderId);
    }
    public void nd91ComCheckOrder(string orderId)
    {
        WeltelixAPI.Pay.nd91ComCheckOrder(orderId, new RPC.Callback(delegate()
        {
            NGUIUtil.setLblContent(watingLabelObj, "系统正在处理,请稍候...");
            Debug.Log("nd91ComCheckOrder ..");
        }, delegate(string res, System.Net.WebHeaderCollection headers)
        {
            Debug.Log("nd91ComCheckOrder ing .." + res);
            if (res != null && res.Length > 0)
            {
                //支付订单查询
                YeepayCheckOrderResult payResult = JsonUtil.DeserializeObject<YeepayCheckOrderResult>(res);
                if (payResult != null && payResult.code == 0)
                {//支付成功
                    UserManager.updateAccount();
                    // Types 5 and 7 add 3 to the VIP count on top of the account refresh; other
                    // types only refresh the account.
                    if (mGoodItem.type.Value == 5 || mGoodItem.type.Value == 7)
                    {//包月或vip
                        UserManager.addVipCount(3);
                    }
                    hideDialog();
                }
                else
                {
                    hideDialog();
                }
            }
            else
            {
                hideDialog();
            }
        }, delegate(string res)
        {
            hideDialog();
        }, delegate()
        {
            // The end delegate also hides the dialog, so it closes even if the response or error
            // delegate did not run.
            hideDialog();

            Debug.Log("nd91ComCheckOrder end ..");
        }));
    }
}

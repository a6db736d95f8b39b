/*
 * Collects a prepaid phone card's number, password and face value, sends them to the pay API, and
 * later checks the resulting order. Setters fill the card type, title and price before Start or
 * OnStart writes them to labels. doSubmit validates the input and starts the payment request; a
 * successful reply with an order id starts a coroutine that waits and then calls yeepayCheckOrder.
 * Each callback path clears the inputs, hides the waiting overlay or shows a toast depending on
 * the server result.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

public class InputCardDialog : ScenesBase
{
    /// <summary>
    /// Input fields for the card number and card password; doSubmit reads both and sends them with
    /// the payment request.
    /// </summary>
    public GameObject inputNoObj;
    public GameObject inputPwdObj;
    public GameObject labelTypeObj;
    public GameObject labelPriceObj;
    /// <summary>
    /// Waiting overlay: shown when a request starts, and hidden on failure or once the order check
    /// returns.
    /// </summary>
    public GameObject watingObj;
    public GameObject watingLabelObj;

    /// <summary>
    /// Input field holding the face value that getFaceValue reads; it is cleared along with the
    /// card fields.
    /// </summary>
    public GameObject mGOInputOther;

    private GoodItem mGoodItem;
    private string typeTitle;
    private string price;
    /// <summary>
    /// Set only by setType and sent as the card type in the payment request; it stays null if
    /// setType never gets 1, 2 or 3.
    /// </summary>
    private string cardType;//SZX,UNICOM, TELECOM
    private string faceValue;//面额

    /// <summary>
    /// Labels take typeTitle and price, so setType and setGoodItem must run before this for the
    /// labels to show them.
    /// </summary>
    void Start () {

        NGUIUtil.setLblContent(labelTypeObj, typeTitle);
        NGUIUtil.setLblContent(labelPriceObj, price);

        watingObj.SetActiveRecursively(false);
    }
    /// <summary>
    /// Same label setup as Start, for callers that bring the dialog back without Unity calling
    /// Start again.
    /// </summary>
    public void OnStart()
    {
        NGUIUtil.setLblContent(labelTypeObj, typeTitle);
        NGUIUtil.setLblContent(labelPriceObj, price);

        watingObj.SetActiveRecursively(false);
    }
    /// <summary>
    /// Builds a fresh card selection dialog with the same good item and switches the dialog to it.
    /// </summary>
    public void doBack() 
	{
        GameObject dialogShelf = (GameObject)Instantiate(Resources.Load("Prefab/NewUI/SelectCardDialog"));
        SelectCardDialog go = dialogShelf.GetComponent<SelectCardDialog>();
        go.setGoodItem(mGoodItem);
        ScenesManager.switchDialogItem(dialogShelf);

		Debug.Log("doBack");
	}
	public void doClose() 
	{
		hideDialog();	
	}
	/// <summary>
	/// Validates the input, then starts the payment; the order is checked later by
	/// yeepayCheckOrder.
	/// </summary>
	public void doSubmit() 
	{
        string no = NGUIUtil.getInputValue(inputNoObj);
        string pwd = NGUIUtil.getInputValue(inputPwdObj);
        // Card number and password must be all digits with at least one non-zero digit, and the
        // face value must pass isFaceValue.
        if (isCardNo(no) && isCardNo(pwd) && isFaceValue()) { //正确
            // Sends the good item id, a fixed -1, the face value text, the card fields and
            // cardType; the callbacks run in start, success, error and end roles.
            WeltelixAPI.Pay.yeepayNonBankcardPay(mGoodItem.id.Value, -1, getFaceValue(), no, pwd, cardType, new RPC.Callback(delegate()
            {
                watingObj.SetActiveRecursively(true);
                Debug.Log("yeepayNonBankcardPay pay ..");
            }, delegate(string res, System.Net.WebHeaderCollection headers)
            {
                Debug.Log("yeepayNonBankcardPay ing .." + res);
                if (res != null && res.Length > 0)
                {
                    YeepayNonBankcardPayResult payResult = JsonUtil.DeserializeObject<YeepayNonBankcardPayResult>(res);
                    // Only a reply with code 0 and a non-empty order id moves on to the order
                    // check; the waiting overlay stays up until that check finishes.
                    if (payResult != null && payResult.code == 0 && payResult.data != null && null != payResult.data.orderId && payResult.data.orderId.Length > 0)
                    {
                        // Waits 20 seconds before asking about the order, so the server has time
                        // to process the card.
                        StartCoroutine(yeepayCheckOrderYield(20.0f, payResult.data.orderId));
                    }
                    else
                    {
                        // Rejected or unparsable reply: clear all three inputs, hide the overlay
                        // and report failure.
                        NGUIUtil.setIptContent(inputNoObj, "");
                        NGUIUtil.setIptContent(inputPwdObj, "");
                        NGUIUtil.setIptContent(mGOInputOther, "");
                        watingObj.SetActiveRecursively(false);
                        showToast("支付失败", "xiaoxiong_2");
                    } 
                }
                else
                {
                    NGUIUtil.setIptContent(inputNoObj, "");
                    NGUIUtil.setIptContent(inputPwdObj, "");
                    NGUIUtil.setIptContent(mGOInputOther, "");
                    watingObj.SetActiveRecursively(false);
                    showToast("支付失败", "xiaoxiong_2");
                }
            }, delegate(string res)
            {
                Debug.Log("yeepayNonBankcardPay error .." + res);
                NGUIUtil.setIptContent(inputNoObj, "");
                NGUIUtil.setIptContent(inputPwdObj, "");
                NGUIUtil.setIptContent(mGOInputOther, "");
                watingObj.SetActiveRecursively(false);
                showToast("支付失败", "xiaoxiong_2");
            }, delegate()
            {
                // End callback clears the inputs but does not touch the overlay, which a pending
                // order check still needs.
                NGUIUtil.setIptContent(inputNoObj, "");
                NGUIUtil.setIptContent(inputPwdObj, "");
                NGUIUtil.setIptContent(mGOInputOther, "");
                Debug.Log("yeepayNonBankcardPay end ..");
            }));
        }
        else
        {
            // Invalid input never reaches the server; the fields are cleared and the user is asked
            // to retry.
            NGUIUtil.setIptContent(inputNoObj, "");
            NGUIUtil.setIptContent(inputPwdObj, "");
            NGUIUtil.setIptContent(mGOInputOther, "");
            showToast("输入有误，请重试", "xiaoxiong_2");
        }
        
        Debug.Log("doSubmit:" + getFaceValue());
	}
    
    /// <summary>
    /// Coroutine started by doSubmit: waits the given number of seconds, then runs a single order
    /// check.
    /// </summary>
    public IEnumerator yeepayCheckOrderYield(float time, string orderId)
    {
        yield return new WaitForSeconds(time);
        yeepayCheckOrder(orderId);
    }
    /// <summary>
    /// Asks the server for the state of orderId and turns the reply into a success, pending or
    /// failure message.
    /// </summary>
    public void yeepayCheckOrder(string orderId)
    {
        WeltelixAPI.Pay.yeepayCheckOrder(orderId, new RPC.Callback(delegate()
        {
            watingObj.SetActiveRecursively(true);
            NGUIUtil.setLblContent(watingLabelObj, "系统正在处理,请稍候...");
            Debug.Log("yeepayCheckOrder ..");
        }, delegate(string res, System.Net.WebHeaderCollection headers)
        {
            Debug.Log("yeepayCheckOrder ing .." + res);
            if (res != null && res.Length > 0)
            {
                //支付订单查询

                YeepayCheckOrderResult payResult = JsonUtil.DeserializeObject<YeepayCheckOrderResult>(res);
                // Code 0 means paid: the account is refreshed, and for a type 5 good the VIP count
                // goes up by 3.
                if (payResult != null && payResult.code == 0)
                {//支付成功
                    NGUIUtil.setIptContent(inputNoObj, "");
                    NGUIUtil.setIptContent(inputPwdObj, "");
                    NGUIUtil.setIptContent(mGOInputOther, "");
                    watingObj.SetActiveRecursively(false);
                    UserManager.updateAccount();
                    if (mGoodItem.type.Value == 5)
                    {//包月
                        UserManager.addVipCount(3);
                    }
                    showToast("支付成功", "xiaoxiong");
                }
                else if (payResult.data != null && payResult.data.status == 0)
                {//交易请求被受理, 需等待处理异步返回处理结果
                    NGUIUtil.setIptContent(inputNoObj, "");
                    NGUIUtil.setIptContent(inputPwdObj, "");
                    NGUIUtil.setIptContent(mGOInputOther, "");
                    watingObj.SetActiveRecursively(false);
                    if (mGoodItem.type.Value == 5)
                    {//包月
                        UserManager.addVipCount(1);
                    }
                    showToast("交易处理中,请稍候查看帐户", "xiaoxiong");
                }
                else if (payResult.data != null && payResult.data.cardStatusText != null)
                {//支付失败
                    NGUIUtil.setIptContent(inputNoObj, "");
                    NGUIUtil.setIptContent(inputPwdObj, "");
                    NGUIUtil.setIptContent(mGOInputOther, "");
                    watingObj.SetActiveRecursively(false);
                    showToast(payResult.data.cardStatusText, "xiaoxiong_2");
                }
                else
                {//支付失败
                    NGUIUtil.setIptContent(inputNoObj, "");
                    NGUIUtil.setIptContent(inputPwdObj, "");
                    NGUIUtil.setIptContent(mGOInputOther, "");
                    watingObj.SetActiveRecursively(false);
                    showToast("支付失败", "xiaoxiong_2");
                }
            }
            else
            {
                // Empty reply only hides the overlay; the end callback clears the inputs.
                watingObj.SetActiveRecursively(false);
                showToast("支付失败", "xiaoxiong_2");
            }
        }, delegate(string res)
        {
            Debug.Log("yeepayCheckOrder error .." + res);
            NGUIUtil.setIptContent(inputNoObj, "");
            NGUIUtil.setIptContent(inputPwdObj, "");
            NGUIUtil.setIptContent(mGOInputOther, "");
            watingObj.SetActiveRecursively(false);
            showToast("支付失败", "xiaoxiong_2");
        }, delegate()
        {
            NGUIUtil.setIptContent(inputNoObj, "");
            NGUIUtil.setIptContent(inputPwdObj, "");
            NGUIUtil.setIptContent(mGOInputOther, "");
            Debug.Log("yeepayCheckOrder end ..");
        }));
        
    }

    //面值
    private string getFaceValue() {
       return NGUIUtil.getInputValue(mGOInputOther);
    }
    //面值 
    private bool isFaceValue() {
        int val = 0;
        int.TryParse(getFaceValue(), out val);
        if (val == 0)
        {
            return false;
        }
        if (val > 10000) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Maps 1, 2 and 3 to a title and card type; any other value leaves both fields as they were.
    /// </summary>
    public void setType(int p) {
        switch (p) {
            case 1:
                typeTitle = "卡类型：移动充值卡";
                cardType = "SZX";
                break;
            case 2:
                typeTitle = "卡类型：联通充值卡";
                cardType = "UNICOM";
                break;
            case 3:
                typeTitle = "卡类型：电信充值卡";
                cardType = "TELECOM";
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Stores the item and builds the price label from its price plus a currency suffix, e.g. price
    /// 10 gives "10元".
    /// </summary>
    public void setGoodItem(GoodItem p) {
        mGoodItem = p;
        price = p.price.ToString() + "元";
    }

    private bool isCardNo(string str)
    {
        if (str == null || str.Length == 0)
        {
            return false;
        }
        // Digits only, and at least one non-zero digit: "0012" matches, "000" and "12a" do not.
        bool result = System.Text.RegularExpressions.Regex.IsMatch(str, "^[0-9]*[1-9][0-9]*$");//是否全数字
        return result;
    }
}

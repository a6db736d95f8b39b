/*
 * Drives one store entry in a shop list. After setGoodItem supplies a GoodItem, Update lays out
 * the entry once through initUi according to the item's type, and doClick picks a purchase path by
 * that same type. Types 1 and 7 spend the account's balance0 through server calls (paySilver,
 * payVip). Type 10 opens a phone-billing dialog chosen by subType, and types 0 and 9 forward the
 * item to the object set by setTagert through SendMessage. The payClick flag blocks repeat
 * purchases until a response handler or a timer sets it back to true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStoreItem2 : MonoBehaviour
{
    private GoodItem mGoodItem;
    /// <summary>
    /// When true and an item is set, the next Update rebuilds the UI and clears the flag. It starts
    /// true, and getPhoneNum sets it again on success so the entry is redrawn once more.
    /// </summary>
    private bool mUpdate = true;
    /// <summary>
    /// Guard against repeated purchases: doClick does nothing while this is false. Each purchase
    /// path decides when to set it back to true, either in its response handler, immediately, or
    /// through yieldClick.
    /// </summary>
    private bool payClick = true;
    public GameObject icon;
    public GameObject rmb;
    public GameObject name;
    public GameObject price;
    public GameObject content;
    public GameObject button;
    public GameObject buttonIcon;
    public GameObject current;
    public GameObject time;
    /// <summary>
    /// Label that shows the remaining balance after a balance purchase; paySilver and payVip write
    /// to it. It is set from outside through setMyPrice.
    /// </summary>
    public GameObject mPrice;
    /// <summary>
    /// Object that receives the SendMessage calls ("showIap", "doRefresh" and the pay handlers); it
    /// must be set through setTagert before any of those paths run.
    /// </summary>
    public GameObject mTagert;
    private GoodItem mCurrentOrderGoodItem;

    /// <summary>
    /// Read once, when the component is created; initUi compares it with the item's good value to
    /// decide the VIP layout.
    /// </summary>
    private int mUserVip = UserManager.getUserVip();
    

    /// <summary>
    /// Maps an integer price to the SMS command prefix used by goPayDuanDai. It is filled in Start,
    /// so lookups made before Start find nothing.
    /// </summary>
    private Dictionary<int, string> SMS_CMD = new Dictionary<int, string>();
    public void setGoodItem(GoodItem goodItem)
    {
        mGoodItem = goodItem;
    }

    public void setTagert(GameObject t)
    {
        mTagert = t;
    }

    public void setMyPrice(GameObject price)
    {
        mPrice = price;
    }

    void Start()
    {
        // Requests the phone number early, because the goPayYiZhifu path refuses to continue
        // without UserManager.getUser().phoneNum.
        getPhoneNum();
        // Clear first so a second Start on the same instance cannot throw on duplicate keys from
        // Add.
        SMS_CMD.Clear();
        SMS_CMD.Add(2, "kttyyzmjp1");
        SMS_CMD.Add(3, "kttyyzmjp2");
        SMS_CMD.Add(5, "kttyyzmjp3");
        // Dereferences mGoodItem, so setGoodItem must have been called before Start runs.
        Debug.Log(mGoodItem.type.Value+","+mGoodItem.subType.Value);
    }

    void Update()
    {
        // Deferring initUi to Update lets the item be assigned after the component is created. The
        // flag keeps the layout from being rebuilt every frame.
        if (mUpdate && mGoodItem != null)
        {
            initUi();
            mUpdate = false;
        }
    }

    private void doClick(int index)
    {
        // The flag is cleared at once. Each branch below either sets it back on an early refusal
        // or leaves that to its purchase path.
        if (payClick)
        {
            payClick = false;
            // Type 1 is a balance purchase. A missing balance0 counts as 0, so with price 50 and
            // no balance the check fails and a toast is shown instead.
            if (mGoodItem.type.Value == 1)
            {
                long silver = UserManager.getAccount().balance0 == null ? 0 : UserManager.getAccount().balance0.Value;
                    // Casting the price to long truncates a fractional price before the
                    // comparison, so a price of 49.9 is compared as 49.
                    if (silver < (long)mGoodItem.price.Value) {
                        payClick = true;
                        ScenesManager.showToast(this.gameObject, "钻石不够!", 3, new Vector3(0,0,0), "xiaoxiong_2");
                    } else {
                        paySilver(mGoodItem);
                    }
               
            }

            // Type 0 goes through payGold, which forwards to the target object without touching
            // payClick here.
            if (mGoodItem.type.Value == 0)
            {
                payGold(mGoodItem);
            }

            if (mGoodItem.type.Value == 9)
            {
                showIap(mGoodItem);
            }

            if (mGoodItem.type.Value == 10)
            {
                payDianxin(mGoodItem);
            }

            // Type 7 is a VIP purchase and uses the same balance check as type 1 before calling
            // payVip.
            if (mGoodItem.type.Value == 7)
            {
                long silver = UserManager.getAccount().balance0 == null ? 0 : UserManager.getAccount().balance0.Value;
                    if (silver < (long)mGoodItem.price.Value) {
                        payClick = true;
                        ScenesManager.showToast(this.gameObject, "钻石不够!", 3, new Vector3(0,0,0), "xiaoxiong_2");
                    } else {
                    payVip(mGoodItem);
                    }
            }
        }

    }

    /// <summary>
    /// Sets the button index to the item id, fills the description and icon, then adjusts the
    /// labels per type. Type 7 is handled first and may return early. Types 0, 9 and 10 share one
    /// layout, and type 1 has its own.
    /// </summary>
    private void initUi()
    {
        GameStoreButton buttonSc = button.GetComponent<GameStoreButton>();
        buttonSc.index = mGoodItem.id.Value;
        NGUIUtil.setLblContent(content, mGoodItem.desc + string.Empty);

        // The icon loads asynchronously; a null texture leaves the current icon in place.
        ImageCache.get(this.gameObject, mGoodItem.iconUrl, delegate(Texture2D txtr, object tag)
        {
            if (txtr!=null) {
                 NGUIUtil.setTextureContent(icon, txtr);
            }
        });

        if (mGoodItem.type.Value == 7)
        {

            NGUIUtil.setLblContent(name, mGoodItem.name + string.Empty);
            name.transform.localPosition = new Vector3(0, 70, -3f);
            // The item matches the user's current VIP level: show the current marker and the time
            // left, and hide the buy button. This return skips the later type checks.
            if (mUserVip == mGoodItem.good.Value)
            {
                if (mUserVip == 0)
                {
                    price.transform.localPosition = new Vector3(90, 100, -6.5f);
                    price.transform.localScale = new Vector3(24, 24, 1);
                    time.transform.localPosition = new Vector3(90, 65, -6.5f);
                    NGUIUtil.setLblContent(price, "剩余时间");
                    NGUIUtil.setLblContent(time, "  永久");
                    price.SetActiveRecursively(true);
                    time.SetActiveRecursively(true);
                }
                else
                {
                    long expire = UserManager.getUserVipExpire();
                    // The expire value is treated as milliseconds. For example, 90,000,000 gives
                    // 90,000 s, 1,500 min and 25 h, so day = 1 and hour = 25 % 24 = 1, shown as 1
                    // day 1 hour.
                    System.Int64 day = expire / 1000 / 60 / 60 / 24;
                    System.Int64 hour = expire / 1000 / 60 / 60 % 24;
                    price.transform.localPosition = new Vector3(90, 100, -6.5f);
                    price.transform.localScale = new Vector3(24, 24, 1);
                    time.transform.localPosition = new Vector3(80, 65, -6.5f);
                    NGUIUtil.setLblContent(price, "剩余时间");
                    NGUIUtil.setLblContent(time, day + "天" + hour + "小时");
                    price.SetActiveRecursively(true);
                    time.SetActiveRecursively(true);

                }
                current.SetActiveRecursively(true);
                button.SetActiveRecursively(false);
                buttonIcon.SetActiveRecursively(false);
                rmb.SetActiveRecursively(false);
                return;
            }

            // Levels below the user's current VIP level are shown without a price or button, so
            // they cannot be bought again. Higher levels show the price and hide the time label.
            if (mGoodItem.good.Value < mUserVip)
            {
                NGUIUtil.setLblContent(price, string.Empty);
                price.SetActiveRecursively(false);
                current.SetActiveRecursively(false);
                button.SetActiveRecursively(false);
                buttonIcon.SetActiveRecursively(false);
            }
            else
            {
                NGUIUtil.setLblContent(price, mGoodItem.price.Value + string.Empty);
                time.SetActiveRecursively(false);
            }
            current.SetActiveRecursively(false);
            rmb.SetActiveRecursively(false);
        }

        // Types 0, 9 and 10 show the currency marker and put the good value in the name label.
        // Type 10 shifts the description further left.
        if (mGoodItem.type.Value == 0 || mGoodItem.type.Value == 9 || mGoodItem.type.Value == 10)
        {
            name.transform.localPosition = new Vector3(-15, 70, -3f);
            content.transform.localPosition = new Vector3(-50, 53, -6f);
            rmb.SetActiveRecursively(true);
            buttonIcon.SetActiveRecursively(false);
            current.SetActiveRecursively(false);
            NGUIUtil.setLblContent(name, mGoodItem.good.Value + string.Empty);
            NGUIUtil.setLblContent(price, mGoodItem.price.Value + string.Empty);

            if (mGoodItem.type.Value == 10)
            {
                content.transform.localPosition = new Vector3(-70, 53, -6f);
            }
        }

        // Type 1 shows the button icon instead of the currency marker; otherwise it uses the same
        // positions as the types above.
        if (mGoodItem.type.Value == 1)
        {
            name.transform.localPosition = new Vector3(-15, 70, -3f);
            content.transform.localPosition = new Vector3(-50, 53, -6f);
            buttonIcon.SetActiveRecursively(true);
            rmb.SetActiveRecursively(false);
            current.SetActiveRecursively(false);
            NGUIUtil.setLblContent(name, mGoodItem.good.Value + string.Empty);
            NGUIUtil.setLblContent(price, mGoodItem.price.Value + string.Empty);
        }
    }

    /// <summary>
    /// Asks the server to spend balance on the item. The outer code and the nested data code must
    /// both be 0 to count as success; any other response leaves payClick false.
    /// </summary>
    public void paySilver(GoodItem goodItem)
    {
        WeltelixAPI.Store.transBalance(goodItem.id.Value, new RPC.Callback(null, delegate(string res, System.Net.WebHeaderCollection headers)
        {
            if (res != null && res.Length > 0)
            {
                GetPaySilverResult result = JsonUtil.DeserializeObject<GetPaySilverResult>(res);
                if (result != null)
                {
                    if (result.code == 0 && result.data.code == 0)
                    {
                        long silver = UserManager.getAccount().balance0 == null ? 0 : UserManager.getAccount().balance0.Value;
                        // The new balance is worked out locally from the cached account before
                        // updateAccount refreshes it. For example, a balance of 120 and price 50
                        // shows 70.
                        long leftSilver = silver - (long)goodItem.price.Value;
                        NGUIUtil.setLblContent(mPrice, leftSilver + string.Empty);
                        UserManager.updateAccount(null);
                        // Re-enables purchases only after ten seconds. The coroutine belongs to
                        // this component, so it stops if the object is disabled or destroyed
                        // first.
                        StartCoroutine(yieldClick(10.0f));
                        ScenesManager.showToast(this.gameObject, "恭喜，兑换成功!", 3, new Vector3(0,0,0), "xiaoxiong");
                    }
                }
            }
        }, null));
    }

    /// <summary>
    /// Buys a VIP level with balance. On success it updates the shown balance, records the new VIP
    /// level and subType in UserManager, and asks the target to refresh. Every failure case shows
    /// the same toast.
    /// </summary>
    private void payVip(GoodItem goodItem)
    {
        WeltelixAPI.PropShop.payVip(goodItem.id.Value, new RPC.Callback(null, delegate(string res, System.Net.WebHeaderCollection headers)
        {
            Debug.Log("payVip:" + res);
            if (res != null && res.Length > 0)
            {
                Result result = JsonUtil.DeserializeObject<Result>(res);
                if (result != null)
                {
                    if (result.code == 0)
                    {
                        long silver = UserManager.getAccount().balance0 == null ? 0 : UserManager.getAccount().balance0.Value;
                        long leftSilver = silver - (long)goodItem.price.Value;
                        NGUIUtil.setLblContent(mPrice, leftSilver + string.Empty);
                        UserManager.updateAccount(null);
                        // Set back only on success; the failure branches below leave payClick
                        // false.
                        payClick = true;
                        string str = "VIP" + (int)goodItem.good.Value + "夹子";
                        UserManager.setUserVip((int)goodItem.good.Value,goodItem.subType.Value);
                        // The target is expected to rebuild the store entries, since mUserVip on
                        // each entry was read when that entry was created.
                        mTagert.SendMessage("doRefresh");
                        ScenesManager.showToast(this.gameObject, "恭喜你，获得" + str, 3, new Vector3(0, 0, 0), "xiaoxiong");
                    }
                    else
                    {
                        ScenesManager.showToast(this.gameObject, "购买夹子失败", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
                    }
                }
                else
                {
                    ScenesManager.showToast(this.gameObject, "购买夹子失败", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
                }
            }
            else
            {
                ScenesManager.showToast(this.gameObject, "购买夹子失败", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
            }
        }, null));
    }

    /// <summary>
    /// Only forwards to payUC; the item reaches the target through SendMessage.
    /// </summary>
    public void payGold(GoodItem goods)
    {
        payUC(goods);
    }

    /// <summary>
    /// Coroutine used by paySilver to re-enable purchases after the given number of seconds.
    /// </summary>
    public IEnumerator yieldClick(float time)
    {
        yield return new WaitForSeconds(time);
        this.payClick = true;
    }

    /// <summary>
    /// Creates an order for the given id and passes the returned order string to
    /// Platform.Binding.startBinding. Every parsed response sets payClick back to true, but an
    /// empty response leaves it unchanged.
    /// </summary>
    public void wapCreateOrder(int id)
    {
        WeltelixAPI.Pay.wapCreateOrder(id, -1, 0, new RPC.Callback(null, delegate(string res, System.Net.WebHeaderCollection headers)
        {
            if (res != null && res.Length > 0)
            {
                AlipayCreateOrderResult result = JsonUtil.DeserializeObject<AlipayCreateOrderResult>(res);
                if (result != null)
                {
                    if (result.code == 0)
                    {
                        if (result.data != null && result.data.order != null)
                        {
                            payClick = true;
                            Platform.Binding.startBinding(result.data.order, Constants.Binding.TYPE_OPEN_QQ, -1, string.Empty);
                        }
                        else
                        {
                            payClick = true;
                            ScenesManager.showToast(this.gameObject, "创建订单失败!", 3, new Vector3(0,0,0), "xiaoxiong_2");
                        }
                    }
                    else
                    {
                        payClick = true;
                        ScenesManager.showToast(this.gameObject, "创建订单失败!", 3, new Vector3(0,0,0), "xiaoxiong_2");
                    }
                }
                else
                {
                    payClick = true;
                    ScenesManager.showToast(this.gameObject, "创建订单失败!", 3, new Vector3(0,0,0), "xiaoxiong_2");
                }
            }
        }, null));
    }

    /// <summary>
    /// Hands the parameter to the target's "showIap" handler; the parameter shadows the field of
    /// the same name.
    /// </summary>
    public void showIap(GoodItem mGoodItem)
    {
        mTagert.SendMessage("showIap", mGoodItem);
    }

    /// <summary>
    /// Instantiates the selection dialog prefab from Resources, gives it the item and shows it. If
    /// the prefab cannot be loaded, nothing happens.
    /// </summary>
    private void showSelectType(GoodItem goodItem)
    {
        GameObject gameStoreSelectDialog = GameObject.Instantiate(Resources.Load("Prefab/NewUI2/GameStoreSelectDialog")) as GameObject;
        if (gameStoreSelectDialog != null)
        {
            GameStoreSelectDialog tmpDialog = gameStoreSelectDialog.GetComponent<GameStoreSelectDialog>();

            tmpDialog.setGoodItem(goodItem);

            ScenesManager2.showDialog(gameStoreSelectDialog, true);
        }
    }

    /// <summary>
    /// Creates an order on the server and, only when orderId, cburl, appid, loc and currency are
    /// all non-empty, continues to payMo9 with them and the returned url.
    /// </summary>
    private void goPayMo9(GoodItem goodItem)
    {
        WeltelixAPI.Pay.mo9CreateOrder(goodItem.id.Value, -1, new RPC.Callback(null, delegate(string res, System.Net.WebHeaderCollection headers)
        {
            Debug.Log("createMo9 ing .." + res);
            if (res != null && res.Length > 0)
            {
                ThirdInfoResult result = JsonUtil.DeserializeObject<ThirdInfoResult>(res);
                if (result != null)
                {
                    if (result.code == 0 && result.data != null && result.data.orderId != null && result.data.orderId.Length > 0 &&
                        result.data.cburl != null && result.data.cburl.Length > 0 && result.data.appid != null && result.data.appid.Length > 0 &&
                        result.data.loc != null && result.data.loc.Length > 0 && result.data.currency != null && result.data.currency.Length > 0)
                    {
                        payMo9(goodItem, result.data.url, result.data.orderId, result.data.cburl, result.data.appid, result.data.loc, result.data.currency);
                    }
                    else
                    {
                        ScenesManager.showToast(this.gameObject, "创建订单失败!", 3, new Vector3(0,0,0), "xiaoxiong_2");
                    }
                }
                else
                {
                    ScenesManager.showToast(this.gameObject, "创建订单失败!", 3, new Vector3(0,0,0), "xiaoxiong_2");
                }
            }
            else
            {
                ScenesManager.showToast(this.gameObject, "创建订单失败!", 3, new Vector3(0,0,0), "xiaoxiong_2");
            }

        }, null));
    }

    /// <summary>
    /// Builds the parameter map for getThirdInfo. Only cburl is URL-encoded before insertion. If
    /// the response has a non-empty msg, that string is passed to startBinding.
    /// </summary>
    private void payMo9(GoodItem goods, string url, string orderId, string cburl, string appid, string loc, string currency)
    {
        string method = "mo9";

        Dictionary<string, string> map = new Dictionary<string, string>();
        map.Add("model", "1");
        map.Add("uid", UserManager.getUser().id.Value + string.Empty);
        map.Add("pkgid", Platform.App.getBundleIdentifier());
        // The item id is prefixed, so goods id 12 is sent as "item_12".
        map.Add("itemid", "item_" + goods.id.Value);
        map.Add("price", goods.price.Value + string.Empty);
        map.Add("cburl", WeltelixAPI.UrlEncode(cburl));
        map.Add("appid", appid);
        map.Add("name", goods.name);
        map.Add("loc", loc);
        map.Add("currency", currency);

        WeltelixAPI.Third.getThirdInfo(url, method, map, new RPC.Callback(null, delegate(string res, System.Net.WebHeaderCollection headers)
        {
            Debug.Log("getThirdInfo :" + res);
            ThirdInfoResult result = JsonUtil.DeserializeObject<ThirdInfoResult>(res);
            if (result != null && result.msg != null && result.msg.Length > 0)
            {
                Platform.Binding.startBinding(result.msg, Constants.Binding.TYPE_OPEN_QQ, -1, string.Empty);
            }
        }, null));
    }

    /// <summary>
    /// Opens the dialog for subType 0 or 1; any other subType opens nothing. payClick is reset at
    /// once because the dialog takes over the rest of the purchase.
    /// </summary>
    private void payDianxin(GoodItem goods)
    {
        if (goods.subType.Value == 0)//移知付短代
        {
            payYizhifuDialog(goods);
        }

        if (goods.subType.Value == 1)//百付得短代
        {
            payDuandaiDialog(goods);
        }
        payClick = true;
    }
    

    /// <summary>
    /// Creates an order with a loading indicator shown through the first delegate of RPC.Callback.
    /// Each failure path dismisses the indicator, and success hands off to bestPay when a phone
    /// number is known.
    /// </summary>
    private void goPayYiZhifu(GoodItem goods)
    {
        Debug.Log("goPayYiZhifu : " + goods.type.Value + "," + goods.subType.Value);
        WeltelixAPI.Pay.yiZhifuCreateOrder(goods.id.Value, -1, new RPC.Callback(delegate()
        {
            Loading2.show();
        }, delegate(string res, System.Net.WebHeaderCollection headers)
        {
            Debug.Log("yiZhifuCreateOrder ing .." + res);
            if (res != null && res.Length > 0)
            {
                ThirdInfoResult result = JsonUtil.DeserializeObject<ThirdInfoResult>(res);
                if (result != null)
                {
                    if (result.code == 0 && result.data != null && result.data.orderId != null && result.data.orderId.Length > 0 && result.data.cburl != null && result.data.cburl.Length > 0)
                    {
                        payClick = true;
                        Debug.Log("doPayYiZhifu : " + goods.price.Value.ToString() + ", " + goods.id.Value.ToString() + ", " + goods.name);
                        // Without a stored phone number the purchase stops and the settings panel
                        // opens instead. showTab is set before showPanel so the panel opens on tab
                        // 1.
                        if (UserManager.getUser().phoneNum != null && UserManager.getUser().phoneNum.Length > 0) {
                            // The amount is sent as price times 100 as a string, so a price of 2
                            // becomes "200". The server orderId is used both as the order id and
                            // as mobileOrderId.
                            bestPay(result.data.url, result.data.orderId,goods.id.Value, -1, UserManager.getUser().phoneNum,
                                (goods.price.Value * 100).ToString(), goods.name, 1, result.data.orderId);
                        } else {
                            Loading2.dismiss();
                            ScenesManager.showToast(ScenesManager2.mPanelContainer, "请先填写本机号码！", 3, new Vector3(0, 0, 0), "xiaoxiong");
                            Setup2.showTab = 1;
                            ScenesManager2.showPanel("Prefab/NewUI2/Setup2");
                        }
                    }
                    else
                    {
                        ScenesManager.showToast(this.gameObject, "创建订单失败!", 3, new Vector3(0,0,0), "xiaoxiong_2");
                        Loading2.dismiss();
                    }
                }
                else
                {
                    ScenesManager.showToast(this.gameObject, "创建订单失败!", 3, new Vector3(0,0,0), "xiaoxiong_2");
                    Loading2.dismiss();
                }
            }
            else
            {
                ScenesManager.showToast(this.gameObject, "创建订单失败!", 3, new Vector3(0,0,0), "xiaoxiong_2");
                Loading2.dismiss();
            }

        }, null));
    }

    /// <summary>
    /// Creates an order, then sends a background SMS whose body is the command for the item's price
    /// plus "#" and the order id. The receiver object and callback method names are passed along
    /// for the result.
    /// </summary>
    public void goPayDuanDai(GoodItem goods)
    {
        Debug.Log("goPayDuanDai : " + goods.type.Value + "," + goods.subType.Value);
        WeltelixAPI.Pay.duanDaiCreateOrder(goods.id.Value, -1, new RPC.Callback(null, delegate(string res, System.Net.WebHeaderCollection headers)
        {
            Debug.Log("duanDaiCreateOrder ing .." + res);
            if (res != null && res.Length > 0)
            {
                ThirdInfoResult result = JsonUtil.DeserializeObject<ThirdInfoResult>(res);
                if (result != null)
                {
                    if (result.code == 0 && result.data != null && result.data.orderId != null && result.data.orderId.Length > 0 && result.data.cburl != null && result.data.cburl.Length > 0)
                    {
                        string cmd3 = string.Empty;
                        // The price is truncated to int for the lookup. Start fills only keys 2, 3
                        // and 5, so a price of 3 finds its command, while a price of 4 matches
                        // nothing, sends nothing and leaves payClick false.
                        int price = (int)goods.price.Value;
                        if (SMS_CMD.TryGetValue(price, out cmd3))
                        {
                            if (cmd3 != null && cmd3.Length > 0)
                            {
                                payClick = true;
                                // The confirmation text formats the price with one decimal, so 3
                                // is shown as "3.0".
                                Platform.App.sendSMSBackground("10659171001", cmd3 + "#" + result.data.orderId, 
                                    "购买" + goods.good.Value + "钻石将收取您" + goods.price.Value.ToString("f1") + "元话费，您确定要进行本次操作么？", "BestPayReceiver", "smsPaySuccess", result.data.orderId, goods.id.Value, -1);
                                Debug.Log("goods:" + goods.good);
                            }
                        }
                    }
                    else
                    {
                        ScenesManager.showToast(this.gameObject, "创建订单失败!", 3, new Vector3(0,0,0), "xiaoxiong_2");
                    }
                }
                else
                {
                    ScenesManager.showToast(this.gameObject, "创建订单失败!", 3, new Vector3(0,0,0), "xiaoxiong_2");
                }
            }
            else
            {
                ScenesManager.showToast(this.gameObject, "创建订单失败!", 3, new Vector3(0,0,0), "xiaoxiong_2");
            }
        }, null));
    }

    /// <summary>
    /// Wraps a BestPayOrder in a GetBestPayOrder envelope, serializes it to JSON and posts it to
    /// the url from the created order. The response fields are then passed to
    /// Platform.BestPay.bestPayPayAction.
    /// </summary>
    private void bestPay(string url, string orderId, long goodsId, long otherId, string productNo, string txnamount, string goodsName, int goodsCount, string mobileOrderId)
    {
        GetBestPayOrder getBestPayOrder = new GetBestPayOrder();

        BestPayOrder order = new BestPayOrder();
        order.productNo = productNo;
        order.txnamount = txnamount;
        order.goodsId = goodsId + string.Empty;
        order.goodsName = goodsName;
        order.goodsCount = goodsCount;
        // The IMSI and the user's nickname are read from the device and the user at call time, not
        // from the goods.
        order.imsi = Platform.App.getIMSI();
        order.mobileUserName = UserManager.getUser().nickname;
        order.mobileOrderId = mobileOrderId;

        getBestPayOrder.data = order;

        string jsonStr = JsonUtil.SerializeObject(getBestPayOrder);

        Debug.Log("BestPayRequest: " + jsonStr);


        WeltelixAPI.BestPay.getBestPayOrderInfo(url, jsonStr, new RPC.Callback(new RPC.OnSuccess(delegate(string res, System.Net.WebHeaderCollection headers)
        {
            Debug.Log("BestPaySuccessRes: " + res);
            BestPayResult result = JsonUtil.DeserializeObject<BestPayResult>(res);
            
            // An rcd of 0 only adds a log line here; the pay action below is called for any parsed
            // result.
            if (result.rcd == 0)
            {
                Debug.Log("Success Get Info ..." + result.cmd + " " + result.data.partnerId);
                Loading2.dismiss();
            }
            
            Debug.Log("====== GetPhoneNum: " + Platform.App.getPhoneNum());
            Loading2.dismiss();
            // partnerId fills four of the argument positions; the receiver object and callback
            // method names tell the platform where to report the result.
            Platform.BestPay.bestPayPayAction("BestPayReceiver", "bestPaySuccess", orderId, goodsId, otherId,
                result.data.partnerId, result.data.partnerName, result.data.partnerId, result.data.partnerId, result.data.partnerId, string.Empty,
                result.data.productNo, result.data.partnerOrderId, result.data.orderId, result.data.txnamount + string.Empty, result.data.rating + string.Empty,
                result.data.goodsName, result.data.goodsCount + string.Empty, result.data.sig);
        }), new RPC.OnFailure(delegate (string res)
        {
            // A failed request only dismisses the loading indicator and logs; payClick was already
            // reset in goPayYiZhifu.
            Loading2.dismiss();
            Debug.Log("BestPayFailureRes: " + res);
        })));

    }

    /// <summary>
    /// Request envelope serialized by bestPay; cmd has a fixed default and cmdtype is empty.
    /// </summary>
    public class GetBestPayOrder
    {
        public BestPayOrder data;
        public string cmd = "get yzf order";
        public string cmdtype = string.Empty;
    }

    /// <summary>
    /// Order payload filled by bestPay; dt and businessType keep their fixed defaults for every
    /// request.
    /// </summary>
    public class BestPayOrder
    {
        public string productNo;
        public string txnamount;
        public string goodsId;
        public string goodsName;
        public int goodsCount;
        public string imsi;
        public string mobileUserName;
        public string mobileOrderId;
        public string dt = "mobile_order";
        public string businessType = "1";
    }

    /// <summary>
    /// Fetches the user's phone number and stores it on the shared user object. On success it sets
    /// mUpdate so Update redraws this entry. Failures are ignored and the stored number stays
    /// unchanged.
    /// </summary>
    private void getPhoneNum()
    {
      WeltelixAPI.User.getPhoneNum(
      new RPC.Callback(null, delegate(string res, System.Net.WebHeaderCollection headers)
          {
              if (res != null && res.Length > 0)
              {
                  GetPhoneNumResult result = JsonUtil.DeserializeObject<GetPhoneNumResult>(res);
 
                  if (result != null)
                  {
                      if (result.code == 0 && result.data != null && result.data.phone != null)
                      {
                          UserManager.getUser().phoneNum = result.data.phone;
                          mUpdate = true;
                      }
 
                  }
              }

          }, null));
    }

    /// <summary>
    /// Loads the phone-billing dialog prefab and gives it the item and this GameObject as its
    /// target before showing it; payDianxin uses it for subType 1.
    /// </summary>
    private void payDuandaiDialog(GoodItem item)
    {
        GameObject dialog = Util.LoadPrefab("Prefab/NewUI2/PayDuanDaiDialog");
        if (dialog != null)
        {
            PayDuanDaiDialog tmpDialog = dialog.GetComponent<PayDuanDaiDialog>();

            tmpDialog.setGoodItem(item);

			tmpDialog.setTaget(this.gameObject);

            ScenesManager2.showDialog(dialog, true);
        }
    }

    /// <summary>
    /// Same as payDuandaiDialog but with the other dialog prefab, used by payDianxin for subType 0.
    /// </summary>
    private void payYizhifuDialog(GoodItem item)
    {
        GameObject dialog = Util.LoadPrefab("Prefab/NewUI2/PayYizhifuDialog");
        if (dialog != null)
        {
            PayYizhifuDialog tmpDialog = dialog.GetComponent<PayYizhifuDialog>();

            tmpDialog.setGoodItem(item);

            tmpDialog.setTaget(this.gameObject);

            ScenesManager2.showDialog(dialog, true);
        }
    }

    /// <summary>
    /// Sends the field mGoodItem, not the parameter, to the target's "showUCPay" handler. With
    /// Unity's default options, SendMessage logs an error if no receiver has that method.
    /// </summary>
    private void payUC(GoodItem item)
    {
        mTagert.SendMessage("showUCPay",mGoodItem);
    }

    /// <summary>
    /// Forwards the field mGoodItem to the target's "showGfanPay" handler, like payUC.
    /// </summary>
    private void payGfan(GoodItem item)
    {
        mTagert.SendMessage("showGfanPay", mGoodItem);
    }

    /// <summary>
    /// Forwards the field mGoodItem to the target's "showXiaomi" handler, like payUC.
    /// </summary>
    private void payMI(GoodItem item)
    {
        mTagert.SendMessage("showXiaomi", mGoodItem);
    }
}

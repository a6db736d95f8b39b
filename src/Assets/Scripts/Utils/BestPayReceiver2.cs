/*
 * Takes payment-success messages whose payload is an order serialized as JSON and commits that
 * order to the server through WeltelixAPI.Pay. bestPaySuccess and smsPaySuccess each use their own
 * commit call and their own response callback. Both callbacks end by calling
 * UserManager.updateAccount(null).
 */
using UnityEngine;

public class BestPayReceiver2 : MonoBehaviour {

    /// <summary>
    /// Response handler for yiZhifuCommitOrder. It refreshes the account only when the response
    /// parses into a Result whose code is 0.
    /// </summary>
    private static RPC.OnSuccess onBestSuccess = delegate(string res, System.Net.WebHeaderCollection headers)
    {
        if (res != null)
        {
               Result result = JsonUtil.DeserializeObject<Result>(res);
            if (result != null)
            {
                if (result.code == 0 && result.code != null)
                {
                    UserManager.updateAccount(null);
                }
            }
        }
    };

    /// <summary>
    /// Response handler for duanDaiCommitOrder. Unlike onBestSuccess, it refreshes the account for
    /// any response that parses, whatever its code.
    /// </summary>
    private static RPC.OnSuccess onSMSSuccess = delegate(string res, System.Net.WebHeaderCollection headers)
    {
        if (res != null)
        {
            Result result = JsonUtil.DeserializeObject<Result>(res);
            if (result != null)
            {

                UserManager.updateAccount(null);
            }
        }
    };

    /// <summary>
    /// Called when the BestPay SDK reports a successful payment; param is the order as JSON.
    /// </summary>
    public void bestPaySuccess(string param)
    {
        // Null or empty payloads are dropped without a commit.
        if (param != null && param.Length > 0)
        {
            OrderParam order = JsonUtil.DeserializeObject<OrderParam>(param);
            if (order != null)
            {
                // The server reply arrives later through onBestSuccess, and this method itself
                // changes no state.
                WeltelixAPI.Pay.yiZhifuCommitOrder(order.orderId, order.goodId, order.otherId,
                    new RPC.Callback(onBestSuccess, null));
            }
        }
    }


    public void smsPaySuccess(string param)
    {
        Debug.Log("smsPaySuccess receive");
        if (param != null && param.Length > 0)
        {
            OrderParam order = JsonUtil.DeserializeObject<OrderParam>(param);
            if (order != null)
            {
                WeltelixAPI.Pay.duanDaiCommitOrder(order.orderId, order.goodId, order.otherId,
                    new RPC.Callback(onSMSSuccess, null));
            }
        }
    }

	void Start () {
	
	}
	
	void Update () {
	
	}

    /// <summary>
    /// Shape of the JSON payload both success methods deserialize.
    /// </summary>
    public class OrderParam
    {
        public string orderId;
        public long goodId;
        /// <summary>
        /// Holds -1 unless deserialization assigns a value.
        /// </summary>
        public long otherId = -1;

    }
}

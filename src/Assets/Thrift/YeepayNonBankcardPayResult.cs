using System;

/// <summary>
/// pay/yeepayNonBankcardPay (充值卡支付), pay/nd91ComCreateOrder 返回的结果
/// </summary>
public class YeepayNonBankcardPayResult : Result
{
	public DataType data;

	public class DataType
	{
		public String orderId;
	}
}

using System;

/// <summary>
/// pay/yeepayCheckOrder, pay/checkOrder (订单查询) 返回的结果, code 为0时已支付
/// </summary>
public class YeepayCheckOrderResult : Result
{
	public DataType data;

	public class DataType
	{
		//0 交易已受理, 等待处理结果
		public int? status;
		//充值卡失败的原因
		public String cardStatusText;
	}
}

using System;

/// <summary>
/// 翼支付 "get yzf order" 的返回结果, rcd 为0时成功
/// </summary>
public class BestPayResult
{
	public int? rcd;
	public String cmd;
	public DataType data;

	public class DataType
	{
		public String partnerId;
		public String partnerName;
		public String productNo;
		public String partnerOrderId;
		public String orderId;
		public String txnamount;
		public String rating;
		public String goodsName;
		public int goodsCount;
		public String sig;
	}
}

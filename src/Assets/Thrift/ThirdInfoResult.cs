using System;

/// <summary>
/// 第三方支付下单 (pay/ucCreateOrder, yiZhifuCreateOrder, duanDaiCreateOrder, xiaomiCreateOrder, mo9CreateOrder, daChengCreateOrder)
/// 及第三方支付网关 (mo9 返回 msg 为支付页面, 大承返回 payId, time) 的结果
/// </summary>
public class ThirdInfoResult : Result
{
	public DataType data;
	public String payId;
	public String time;

	public class DataType
	{
		public String orderId;
		//第三方支付网关地址
		public String url;
		//支付结果回调地址
		public String cburl;
		public String appid;
		public String loc;
		public String currency;
		public String gameid;
	}
}

using System;

/// <summary>
/// pay/iapCreateOrder 返回的结果
/// </summary>
public class IapCreateOrderResult : Result
{
	public DataType data;

	public class DataType
	{
		public String orderId;
		//App Store 的商品ID
		public String iapProductId;
	}
}

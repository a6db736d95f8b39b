using System;

/// <summary>
/// account/transBalance, store/transBalance (钻石兑换金币) 返回的结果
/// </summary>
public class GetPaySilverResult : Result
{
	public DataType data;

	public class DataType
	{
		//兑换结果, 0 成功
		public int? code;
	}
}

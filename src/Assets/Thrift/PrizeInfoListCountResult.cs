using System;

/// <summary>
/// play/getPrizeInfoListCount 返回的结果
/// </summary>
public class PrizeInfoListCountResult : Result
{
	public DataType data;

	public class DataType
	{
		//得奖人数
		public int count;
	}
}

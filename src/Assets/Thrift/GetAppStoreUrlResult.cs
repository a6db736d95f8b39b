using System;

/// <summary>
/// config/getConfigByName 返回的结果
/// </summary>
public class GetAppStoreUrlResult : Result
{
	public DataType data;

	public class DataType
	{
		public String value;
	}
}

using System;

/// <summary>
/// validate/getUCID 返回的结果 {"code":0,"data":{"ucid":"..."}}
/// </summary>
public class GetUCIDResult : Result
{
	public DataType data;

	public class DataType
	{
		public String ucid;
	}
}

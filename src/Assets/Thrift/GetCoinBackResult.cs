/// <summary>
/// account/getSilverBack 返回的结果
/// </summary>
public class GetCoinBackResult : Result
{
	public DataType data;

	public class DataType
	{
		public int? silverBackNum;
	}
}

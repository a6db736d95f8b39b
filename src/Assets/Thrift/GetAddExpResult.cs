/// <summary>
/// user/changeUserExp 返回的结果
/// </summary>
public class GetAddExpResult : Result
{
	public DataType data;

	public class DataType
	{
		public long? level;
		public long? exp;
		public bool? levelUp;
	}
}

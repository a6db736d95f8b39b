using System;

/// <summary>
/// play/capsuleAward 返回的结果
/// </summary>
public class GetCapsuleAwardResult : Result
{
	public DataType data;

	public class DataType
	{
		//0 钻石, 1 金币, 2 经验, 其它 娃娃
		public int? type;
		public bool isFree;
		public int? num;
		public int? toyLevel;
		public String toyUrl;
		public String toyName;
		public long? toyType;
	}
}

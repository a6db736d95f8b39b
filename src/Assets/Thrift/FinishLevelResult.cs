using System;

/// <summary>
/// play/finishLevel 返回的结果
/// </summary>
public class FinishLevelResult : Result
{
	public DataType data;

	public class DataType
	{
		//升级奖励的金币
		public int? reward;
	}
}

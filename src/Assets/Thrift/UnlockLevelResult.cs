using System;
using System.Collections.Generic;

/// <summary>
/// play/unlockAndDropBossToy 返回的结果, toys 为掉进机器的Boss娃娃
/// </summary>
public class UnlockLevelResult : Result
{
	public DataType data;

	public class DataType
	{
		public List<Toy> toys;
		public List<ToyInfo> toyInfos;
	}
}

using System;
using System.Collections.Generic;

/// <summary>
/// play/catchUserLevelCatchingToy2 返回的结果, toys 为补充进机器的娃娃
/// </summary>
public class CatchUserLevelToyResult : Result
{
	public DataType data;

	public class DataType
	{
		public List<Toy> toys;
		public List<ToyInfo> toyInfos;
		public PlayInfo playInfo;
		//PK功能是否刚解锁
		public bool? fightUnlock;
	}
}

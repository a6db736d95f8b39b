/*
 * Data returned on entering a level: the level, catcher config, toys with their matching toyInfos,
 * a round key and a refresh cost.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// play/enterLevelWithId, play/enterLevel 返回的结果
/// </summary>
public class EnterLevelResult : Result
{
	public DataType data;

	public class DataType
	{
		public Level level;
		public CatcherConfig catcherConfig;
		public List<Toy> toys;
		public List<ToyInfo> toyInfos;
		//本局的标识, 夹到或没夹到时传回
		public String roundKey;
		public int refreshCost;
	}
}

/*
 * A result with toys and their matching toyInfos for the refreshed machine, plus a refresh cost.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// play/refreshForUserLevel2, play/enterLevelUp 返回的结果
/// </summary>
public class RefreshUserLevelToyResult : Result
{
	public DataType data;

	public class DataType
	{
		public List<Toy> toys;
		public List<ToyInfo> toyInfos;
		public int refreshCost;
	}
}

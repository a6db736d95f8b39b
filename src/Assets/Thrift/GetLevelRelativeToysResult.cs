/*
 * A result whose data carries only a list of toys.
 */
using System.Collections.Generic;

/// <summary>
/// play/getLevelRelativeToys 返回的结果
/// </summary>
public class GetLevelRelativeToysResult : Result
{
	public DataType data;

	public class DataType
	{
		public List<Toy> toys;
	}
}

/*
 * Only a container for the nested Guide type, which login results use in a list.
 */
using System;

/// <summary>
/// 新手引导信息，登录时在cons.guide中下发
/// </summary>
public class GuideResult
{
	public class Guide
	{
		public int index;
		public int toyId;
		public int levelType;
		public int levelNum;
		public int toyNum;
		public String toyAssertUrl;
		public String toyIconUrl;
	}
}

/*
 * The three strings are kept as received; nothing here parses them.
 */
using System;

/// <summary>
/// config/loadConfigs 返回的结果，每项都是json数组字符串
/// </summary>
public class LoadConfigsResult : Result
{
	public DataType data;

	public class DataType
	{
		public String weiboInviteTexts;
		public String smsInviteTexts;
		public String loadingTexts;
	}
}

using System;

/// <summary>
/// 金币回馈的本地推送设置，登录时在cons.silverBack中下发
/// </summary>
public class SilverBack
{
	public bool notify;
	//距现在多少毫秒后推送
	public long silverBackStartTimeInterval;
	//推送文案
	public String copywriting;
}

using System;
using System.Collections.Generic;

/// <summary>
/// play/getUserFights 返回的结果：用户的 PK 列表和 PK 上限
/// </summary>
public class GetUserFightsResult : ResultTemplate<List<FightInfo>>
{
	public int fightLimit;
}

using System;

/// <summary>
/// 娃娃 (play/getToy, play/enterLevelWithId, award/loadUserToyMap ...)
/// </summary>
public class Toy
{
	public int? id;
	public String name;
	public int? price;
	//星级, 大于会员等级时夹子抓不稳
	public int? star;
	//娃娃模型 AssetBundle
	public String assetUrl;
	public String midIconUrl;
	public int? toyLevel;
	//用户拥有的数量 (娃娃图鉴)
	public int? userToy;
	//夹到后获得的经验
	public long? toyExp;
}

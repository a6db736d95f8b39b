/*
 * Plain holder for one unlock notice: a nullable type code (TYPE_PK or TYPE_GOLD), a name and
 * text; toString joins all three.
 */
using System;

/// <summary>
/// 新解锁的功能(PK、金币娃娃机)，回到首页时提示
/// </summary>
public class Unlocked
{
	public const int TYPE_PK = 0;
	public const int TYPE_GOLD = 1;

	//PK解锁的引导只提示一次
	public static bool unlockFlag = true;

	public int? type;
	public String context;
	public String name;

	public String toString()
	{
		return "type:" + type + ", name:" + name + ", context:" + context;
	}
}

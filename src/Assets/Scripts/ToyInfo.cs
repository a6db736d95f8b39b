using System;

/// <summary>
/// 机器中的娃娃信息, 与 toys 按下标对应
/// </summary>
public class ToyInfo
{
	//夹到后序列化为JSON作为 toyId 参数传回服务器
	public ToyInfoId id;

	public class ToyInfoId
	{
		public int? id;
		public int? levelType;
		public int? levelNum;
		//娃娃在关卡中的位置, 8 为Boss
		public int? levelNo;
	}
}

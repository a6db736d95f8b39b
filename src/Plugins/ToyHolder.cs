using UnityEngine;

/// <summary>
/// 处理处理娃娃抓取中的把娃娃绑定到爪子中，脱离的事件处理。
/// </summary>
public class ToyHolder : MonoBehaviour {	
	private Toy mHeld;//当前碰的娃娃。	
	public Toy held{
		get{return mHeld;}
		set{mHeld=value;}
	}
}

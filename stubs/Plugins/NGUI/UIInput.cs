// Stand-in for NGUI's UIInput: a text field (the console's `type` fills it)
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string text = "";
}

/*
 * Forwards a click to the target object's exchangeClick handler, passing this button's type
 * string.
 */
using UnityEngine;

public class ExchangeButton : ScenesBase
{
	public GameObject target;
	public string type;
	public void OnClick () {
		target.SendMessage("exchangeClick", type);
	}
}

/*
 * Forwards a click to target as an exchange message carrying this button's index.
 */
using UnityEngine;
using static WeltelixAPI;

public class AwardGoodButton : MonoBehaviour {

	public GameObject target;
	public int index;
	
	public void OnClick() {
		target.SendMessage("exchange", index);
	}
}

/*
 * Forwards a click as an OnBackClick message to the assigned target.
 */
using UnityEngine;

public class BackButton : ScenesBase
{
	public GameObject target;
	public void OnClick(){
		if(target != null){
			target.SendMessage("OnBackClick");
		}
	}
}

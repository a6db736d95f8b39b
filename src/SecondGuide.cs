/*
 * A guide step that hides the parent's "bg_black" and wires its own "bg_black" as a back button
 * aimed at itself. A back click waits 0.2 seconds and then, for a new-guide user only, opens the
 * ThirdGuide dialog with its level set to the first gold machine.
 */
using UnityEngine;
using System.Collections;

public class SecondGuide : ScenesBase
{
	private GameObject backObj;
	private GameObject currentBack;
	// Use this for initialization
	void Start ()
	{
		backObj = getBackObj();
		backObj.SetActiveRecursively(false);
		currentBack = getCurrentBackObj();
		BackButton btn = currentBack.AddComponent<BackButton>();
		btn.target = gameObject;
	}
	
	public void OnBackClick(){ 
		StartCoroutine(hideDialogYield(0.2f));
	}
	
	/// <summary>
	/// As a coroutine this delays the third step by the given number of seconds without blocking.
	/// </summary>
	public IEnumerator hideDialogYield(float time){
		yield return new WaitForSeconds(time);
		thirdGuide();
		
	}
	
	private void thirdGuide(){
		if(UserManager.isNewGuide()){
			GameObject newLevelList = Instantiate(Resources.Load("Prefab/NewUI/NewGuide/ThirdGuide")) as GameObject;
			newLevelList.GetComponent<ThirdGuide>().mUserLevel = LevelManager.getUserLevel(Constants.LevelType.GOLD, 0);   // the gold list's first machine
			ScenesManager.switchDialogItem(newLevelList);
		}
	}
	private GameObject getCurrentBackObj(){
		GameObject obj = gameObject.transform.FindChild("bg_black").gameObject;
		
		return obj;
	}
	
	private GameObject getBackObj(){
		GameObject obj = gameObject.transform.parent.FindChild("bg_black").gameObject;
		
		return obj;
	}
}

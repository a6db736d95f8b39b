/*
 * A guide step that, on start, hides the parent's "bg_black" object and turns its own "bg_black"
 * child into a back button aimed at itself. toGoldMachine opens the level list for the gold type
 * and hides this step.
 */
using UnityEngine;

public class FirstGuide : ScenesBase
{
	private GameObject backObj;
	private GameObject currentBack;
	// Use this for initialization
	void Start ()
	{
		backObj = getBackObj();
		// Both "bg_black" lookups must succeed, since a missing child makes .gameObject throw.
		backObj.SetActiveRecursively(false);
		currentBack = getCurrentBackObj();
		BackButton btn = currentBack.AddComponent<BackButton>();
		btn.target = gameObject;
	}
	
	public void OnBackClick(){ 
		
	}
	
	public void toGoldMachine(){
		// The static level type is set before the list is shown.
		NewStyleLevelList.LevelType = Constants.LevelType.GOLD;
		ScenesBase.showContentWithName("Prefab/NewUI/NewStyleLevelList",false);
		
		gameObject.SetActiveRecursively(false);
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

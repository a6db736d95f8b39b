/*
 * A guide step with the same back-button wiring as the earlier steps. toMachine fills static
 * hand-off fields and loads the gold catcher scene through LoadingScene.
 */
using UnityEngine;

public class ThirdGuide : ScenesBase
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
		
		
	}
	/// <summary>
	/// SecondGuide assigns this right after instantiating the prefab, and toMachine does nothing
	/// while it is null.
	/// </summary>
	public UserLevel mUserLevel;
	public void toMachine(){
		if(mUserLevel != null){
			// All statics are filled before GoToScene so they are in place for the next scene.
			LoadingScene.nextScene = "CatcherLevelGold";
			LoadingScene.userlevel = mUserLevel;
			MyToyStorage.userLevel = mUserLevel;
			MyToyStorage.level = LevelManager.GetLevel(mUserLevel.levelType.Value, mUserLevel.levelNum.Value);
			SceneManager.GoToScene("LoadingScene");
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

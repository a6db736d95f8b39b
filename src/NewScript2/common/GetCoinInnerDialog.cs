/*
 * Shows a small coin prompt whose label is refreshed every frame from a configured text. Closing
 * it messages a target object, and getting coins opens the store page through the loading scene.
 */
using UnityEngine;

public class GetCoinInnerDialog : MonoBehaviour {
	public GameObject mTarget;
	public GameObject content;

	bool mUpdate = true;

	public void setTarget(GameObject t)
	{
		mTarget = t;
	}

	void doClose()
	{
		// mTarget must be set, through setTarget or the inspector, before closing.
		mTarget.SendMessage ("CloseToysPanel");
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		NGUIUtil.setLblContent (content, ConfigMgr.coinContentStr);
		mUpdate = false;
	}

	void getCoin()
	{
		Debug.Log ("getCoin");
		LoadingScene.nextScene = "Main2";
		Scenes2.ReturnPage = "Prefab/NewUI2/GameStore";
		SceneManager.GoToScene ("LoadingScene");
	}
}

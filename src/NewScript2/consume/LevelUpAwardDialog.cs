using UnityEngine;

public class LevelUpAwardDialog : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void doClose()
	{
		ScenesManager2.dismissDialog ();
	}
}

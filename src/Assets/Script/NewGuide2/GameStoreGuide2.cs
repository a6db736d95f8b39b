using UnityEngine;

public class GameStoreGuide2 : MonoBehaviour
{	
	
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}
	
	public void step1()
	{
		ScenesManager2.dismissDialog ();
		Setup2.showTab = 0;
		ScenesManager2.showPanel (Scenes2.Setup);
	}
}

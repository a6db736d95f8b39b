/*
 * Shows the start-page guide's two panels in turn and closes its own dialog once neither step is
 * pending; OnEnable and startPage1 set mUpdate so the next frame re-checks NewGuide2.
 */
using UnityEngine;

public class StartPageGuide2 : MonoBehaviour
{

	public GameObject mGOPanel1;
	public GameObject mGOPanel2;
	private bool mUpdate = true;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (mUpdate)
		{
			mGOPanel1.SetActiveRecursively (false);
			mGOPanel2.SetActiveRecursively (false);
			
			if (NewGuide2.shouldShow (NewGuide2.Keys.StartPage, NewGuide2.Field.StartPage1))
			{
				mGOPanel1.SetActiveRecursively (true);
				mGOPanel2.SetActiveRecursively (false);
			}
			else if (NewGuide2.shouldShow (NewGuide2.Keys.StartPage, NewGuide2.Field.StartPage2))
			{
				mGOPanel1.SetActiveRecursively (false);
				mGOPanel2.SetActiveRecursively (true);
			}
			else
			{
				// With both steps marked or the guide inactive, the dialog dismisses itself on its
				// first evaluated frame instead of staying open empty.
				ScenesManager2.dismissDialog ();
			}
			
			mUpdate = false;
		}
	}
	
	public void startPage1()
	{
		Debug.Log ("NewGuide: startPage1");
		NewGuide2.hadShown (NewGuide2.Keys.StartPage, NewGuide2.Field.StartPage1);
		mUpdate = true;
	}
	
	public void startPageGuide2()
	{
		Debug.Log ("NewGuide: startPage2");
		NewGuide2.hadShown (NewGuide2.Keys.StartPage, NewGuide2.Field.StartPage2);
		ScenesManager2.dismissDialog ();
	}
	
	void OnEnable ()
	{
		mUpdate = true;
	}

}

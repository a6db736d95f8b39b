using UnityEngine;

public class PkReadyGuide2 : MonoBehaviour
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
		NewGuide2.hadShown (NewGuide2.Keys.CatcherPK, NewGuide2.Field.CatcherPK1);
		ScenesManager2.dismissDialog ();
	}
}

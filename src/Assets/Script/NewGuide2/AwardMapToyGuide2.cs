using UnityEngine;

public class AwardMapToyGuide2 : MonoBehaviour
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
		NewGuide2.hadShown (NewGuide2.Keys.AwardMapToy, NewGuide2.Field.AwardMapToy1);
		ScenesManager2.dismissDialog ();
	}
}

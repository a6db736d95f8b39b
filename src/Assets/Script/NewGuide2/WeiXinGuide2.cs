using UnityEngine;

public class WeiXinGuide2 : MonoBehaviour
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
		NewGuide2.hadShown(NewGuide2.Keys.WeiXin, NewGuide2.Field.WeiXin1);
		ScenesManager2.dismissDialog();
	}
}

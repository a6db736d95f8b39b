using UnityEngine;

public class Loading2 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
			
	static GameObject mGOLoading = null;
	public static void dismiss()
	{
		if (mGOLoading != null) 
		{
			mGOLoading = null;
			ScenesManager2.dismissDialog ();
		}
	}

	public static void show()
	{
		mGOLoading = Util.LoadPrefab ("Prefab/NewUI2/Loading2");
		if(mGOLoading != null)
		{
			ScenesManager2.showDialog (mGOLoading, false);
		}
	}
}

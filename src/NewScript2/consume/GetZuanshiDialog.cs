using UnityEngine;

public class GetZuanshiDialog : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void getZuanshi()
	{
		if (StoreManager.GetGoodList () != null) 
		{
			GameStore2.storeType = 0;
			ScenesManager2.showPanel ("Prefab/NewUI2/GameStore");
		}
	}

	void doClose()
	{
		ScenesManager2.dismissDialog ();
	}
}

/*
 * Shows an App Store alert whose image is fetched from the server. agree stores 1 under
 * AppStoreTag, saves PlayerPrefs and dismisses the alert.
 */
using UnityEngine;

public class AppStoreAlert2 : MonoBehaviour
{
	public const string AppStoreTag = "app_store_alert_tag";
	public GameObject mGOImg;

	// Use this for initialization
	void Start ()
	{
		ImageCache.get(gameObject, Constants.SERVER_URL + "appstore_alert.png", (Texture2D tt, object tag)=>{
			if(tt != null){
				NGUIUtil.setTextureContent(mGOImg, tt);
			}
		});
	}
	
	public static void show(){
		GameObject mGO = Util.LoadPrefab("Prefab/NewUI2/AppstoreAlert");
		if(mGO != null){
			ScenesManager2.showAppStoreAlert(mGO, true);
		}
	}
	
	public void agree(){
		PlayerPrefs.SetInt(AppStoreTag, 1);
		PlayerPrefs.Save();
		ScenesManager2.dismissAppStoreAlert();
	}
}

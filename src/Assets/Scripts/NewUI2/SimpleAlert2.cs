/*
 * Shows a one-message system dialog: Alert loads the prefab, stores the text and hands it to the
 * scene manager, Update copies the text into the label, and goBack dismisses it.
 */
using JsonFx.Json;
using UnityEngine;

public class SimpleAlert2 : MonoBehaviour {

	public GameObject mGOLblContent;
	
	private bool mUpdate = true;
	private string mContent;
	
	public static void Alert(string cnt) {
		GameObject go = Util.LoadPrefab("Prefab/NewUI2/SimpleAlert2");
		if(go != null){
			SimpleAlert2 m = go.GetComponent<SimpleAlert2>();
			if(m != null){
				m.setContent(cnt);
				ScenesManager2.showSystemDialog(go);
			}
		}
	}
	
	public void setContent (string cnt) {
		mContent = cnt;
		mUpdate = true;
	}
	
	void Start () {
	}
	
	void Update () {
		// The flag makes the label write happen once per setContent call instead of every frame.
		if(mUpdate){
			NGUIUtil.setLblContent(mGOLblContent, mContent);
			mUpdate = false;
		}
	}
	
	public void goBack() {
		ScenesManager2.dismissSystemDialog();
	}
}

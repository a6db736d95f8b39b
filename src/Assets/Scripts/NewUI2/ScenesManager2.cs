/*
 * Manages one active panel at a time plus four layered dialog containers, each with its own
 * backdrop. Start copies the inspector references into static fields, and every static show and
 * dismiss call depends on that having run first. showPanel pushes the outgoing panel onto a stack
 * and hides it. goBack destroys the current panel and restores the popped one, and go2Start clears
 * everything back to the start page. Each dismiss method empties its whole container.
 */
using UnityEngine;
using System.Collections;

public class ScenesManager2 : MonoBehaviour {
	
	public GameObject panelContainer;
	public GameObject dialogContainer;
	public GameObject dialogBack;
	public GameObject bottomSprtPanel;
	public GameObject systemDialogContainer;
	public GameObject systemDialogBack;
	public GameObject assetLoadingDialogContainer;
	public GameObject assetLoadingDialogBack;
	public GameObject appStoreAlertContainer;
	public GameObject appStoreAlertBack;
	
	public static GameObject mPanelContainer = null;
	public static GameObject mDialogContainer = null;
	public static GameObject mSystemDialogContainer = null;
	public static GameObject mAssetLoadingDialogContainer = null;
	public static GameObject mAppStoreAlertContainer = null;
	/// <summary>
	/// The panel now on screen. Null means there is none, so showPanel pushes nothing onto the
	/// stack.
	/// </summary>
	private static GameObject mCurrentPanel = null;
	private static GameObject mGODialogBack = null;
	private static GameObject mGOSystemDialogBack = null;
	private static GameObject mGOAssetLoadingDialogBack = null;
	private static GameObject mGOAppStoreAlertBack = null;
	/// <summary>
	/// Holds earlier panels, which are kept inactive rather than destroyed so goBack can reactivate
	/// them. The stack is static and outlives any one instance, so Awake clears it of entries from
	/// a previous load.
	/// </summary>
	private static Stack mPanelStack = new Stack();
	
	// Use this for initialization
	void Awake () {
		Platform.ThirdPlatform.initThirdSDK();
		mPanelStack.Clear();
	}
	
	/// <summary>
	/// Copies the inspector references into statics, and the static methods fail until this has
	/// run. Only the normal dialog backdrop is hidden here; the other three backdrops keep the
	/// state the scene saved.
	/// </summary>
	private void initPanel() {
		mPanelContainer = this.panelContainer;
		mDialogContainer = this.dialogContainer;
		mGODialogBack = this.dialogBack;
		mSystemDialogContainer = this.systemDialogContainer;
		mGOSystemDialogBack = this.systemDialogBack;
		mAssetLoadingDialogContainer = this.assetLoadingDialogContainer;
		mGOAssetLoadingDialogBack = this.assetLoadingDialogBack;
		mAppStoreAlertContainer = this.appStoreAlertContainer;
		mGOAppStoreAlertBack = this.appStoreAlertBack;
		
		mGODialogBack.SetActiveRecursively(false);
	}
				
	/// <summary>
	/// If loading returns null, nothing changes. Otherwise any open normal dialog is destroyed, and
	/// the new panel gets identity local scale, rotation and position under the container.
	/// </summary>
	public static void showPanel(string prefab) {
		GameObject go = Util.LoadPrefab(prefab);
		if(go != null){
			if(mCurrentPanel != null){
				mPanelStack.Push(mCurrentPanel);
				mCurrentPanel.SetActiveRecursively(false);
			}
			
			dismissDialog();
			
			mCurrentPanel = go;
			go.transform.parent = mPanelContainer.transform;
			go.transform.localScale = new Vector3(1, 1, 1);
			go.transform.localRotation = Quaternion.identity;
			go.transform.localPosition = new Vector3(0, 0, 0);
		}
	}
	
	/// <summary>
	/// The objects are moved to the container's layer first. hideBack is passed straight to
	/// SetActiveRecursively, so true shows the backdrop and false leaves it hidden.
	/// </summary>
	public static void showDialog(GameObject go, bool hideBack = true) {
		if(go != null){
			NGUIUtil.updateLayers(go, mDialogContainer.layer);
			
			go.transform.parent = mDialogContainer.transform;
			go.transform.localScale = new Vector3(1, 1, 1);
			go.transform.localRotation = Quaternion.identity;
			go.transform.localPosition = new Vector3(0, 0, 0);
			mGODialogBack.SetActiveRecursively(hideBack);
		}
	}
	
	/// <summary>
	/// Uses the same placement as showDialog, but in the system-dialog container with its own
	/// backdrop.
	/// </summary>
	public static void showSystemDialog(GameObject go, bool hideBack = true) {
		if(go != null){
			NGUIUtil.updateLayers(go, mSystemDialogContainer.layer);
			
			go.transform.parent = mSystemDialogContainer.transform;
			go.transform.localScale = new Vector3(1, 1, 1);
			go.transform.localRotation = Quaternion.identity;
			go.transform.localPosition = new Vector3(0, 0, 0);
			mGOSystemDialogBack.SetActiveRecursively(hideBack);
		}
	}
		
	public static void showAssetLoadingDialog(GameObject go, bool hideBack = true) {
		if(go != null){
			NGUIUtil.updateLayers(go, mAssetLoadingDialogContainer.layer);
			
			go.transform.parent = mAssetLoadingDialogContainer.transform;
			go.transform.localScale = new Vector3(1, 1, 1);
			go.transform.localRotation = Quaternion.identity;
			go.transform.localPosition = new Vector3(0, 0, 0);
			mGOAssetLoadingDialogBack.SetActiveRecursively(hideBack);
		}
	}
	
	public static void showAppStoreAlert(GameObject go, bool hideBack = true) {
		if(go != null){
			NGUIUtil.updateLayers(go, mAppStoreAlertContainer.layer);
			
			go.transform.parent = mAppStoreAlertContainer.transform;
			go.transform.localScale = new Vector3(1, 1, 1);
			go.transform.localRotation = Quaternion.identity;
			go.transform.localPosition = new Vector3(0, 0, 0);
			mGOAppStoreAlertBack.SetActiveRecursively(hideBack);
		}
	}
	
	public static void dismissAppStoreAlert() {
		Transform t = mAppStoreAlertContainer.transform;
		int num = t.GetChildCount();
		// Unity defers Destroy to the end of the frame, so the children stay in place while the
		// loop indexes them and the count read beforehand stays valid.
		for (int i = 0; i < num; i++) {
			Destroy(t.GetChild(i).gameObject);
		}
		
		mGOAppStoreAlertBack.SetActiveRecursively(false);
	}
	
	public static void dismissAssetLoadingDialog() {
		Transform t = mAssetLoadingDialogContainer.transform;
		int num = t.GetChildCount();
		for (int i = 0; i < num; i++) {
			Destroy(t.GetChild(i).gameObject);
		}
		
		mGOAssetLoadingDialogBack.SetActiveRecursively(false);
	}
	public static void dismissSystemDialog() {
		Transform t = mSystemDialogContainer.transform;
		int num = t.GetChildCount();
		for (int i = 0; i < num; i++) {
			Destroy(t.GetChild(i).gameObject);
		}
		
		mGOSystemDialogBack.SetActiveRecursively(false);
	}
	
	public static void dismissDialog() {
		Transform t = mDialogContainer.transform;
		int num = t.GetChildCount();
		for (int i = 0; i < num; i++) {
			Destroy(t.GetChild(i).gameObject);
		}
		
		mGODialogBack.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Removes only the direct child with this name. The backdrop is hidden even when no child
	/// matched.
	/// </summary>
	public static void dismissDialog(string name) {
		Transform t = mDialogContainer.transform.FindChild(name);
		if(t != null){
			Destroy(t.gameObject);
		}
		
		mGODialogBack.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Open dialogs are cleared first. If a panel is stacked, the current one is destroyed and the
	/// previous one is reactivated; if the stack is empty, the scene resets to the start page.
	/// </summary>
	public static void goBack() {
		
		dismissDialog();
		if (mPanelStack.Count > 0) {
			GameObject panel = (GameObject)mPanelStack.Pop();

			Destroy(mCurrentPanel);
			
			panel.SetActiveRecursively(true);
			mCurrentPanel = panel;
		} else {
			go2Start();
		}
	}
	
	public static void go2Start() {
		int num = mPanelContainer.transform.GetChildCount();
		for (int i = 0; i < num; i++) {
			GameObject go = mPanelContainer.transform.GetChild(i).gameObject;
			// The background and the bottom panel survive the reset.
			if(!go.name.Equals("bg") && !go.name.Equals("BottomPanel")){
				Destroy(go);
			}
		}
		
		mPanelStack.Clear();
		// Cleared before showPanel so that the start page is not pushed on top of a destroyed
		// panel.
		mCurrentPanel = null;
		showPanel("Prefab/NewUI2/StartPage");
	}
	
	public void OnEnable() 
	{
	}
	
	// Use this for initialization
	void Start () {
		initPanel();
		// this. selects the parameterless instance overload, which decides whether the alert
		// appears at all.
		this.showAppStoreAlert();
		// When Scenes2.ReturnPage is set, it reopens that page instead of the start page.
		showPanel(Scenes2.ReturnPage == null ? "Prefab/NewUI2/StartPage" : Scenes2.ReturnPage);
		configBackgroundMusic();
	}
	
	public void showAppStoreAlert() {
		// Shows only for one app channel and only while the stored tag is not 1. A missing key
		// reads as -1, so the alert keeps appearing until something stores 1.
		if("113000000".Equals(Platform.App.getAppChannel()) && 
			1 != PlayerPrefs.GetInt("app_store_alert_tag", -1)){
			AppStoreAlert2.show();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Turns the bottom panel back on each frame if anything has deactivated it.
		if(!bottomSprtPanel.active){
			bottomSprtPanel.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Setup2 also reaches this by name through SendMessage when its music toggle changes. Volume
	/// is set to 0.4 in both branches, and the object must carry an AudioSource.
	/// </summary>
	void configBackgroundMusic() {
		if(SettingMgr.getBackgroundMusic()){
			AudioMgr.PlaySoundBackground(gameObject, "ui_bg");
		}else{
			AudioMgr.StopSoundBackground(gameObject);
		}
		AudioSource audio = gameObject.GetComponent<AudioSource>();
		audio.volume = 0.4f;
	}
}

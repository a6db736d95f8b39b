/*
 * Builds a prize exchange dialog: it loads an image from imgUrl, then builds one list row per
 * entry in types on the first frame where types is set. A row's ExchangeButton targets this
 * object, so exchangeClick gets the chosen type. exchangeClick reports the finished level with
 * that type and closes the dialog one second after the success animation or the failure toast.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserExchangeDialog : ScenesBase
{
	public GameObject mGOSprtContent;
	public GameObject mGOLoading;
	public GameObject mGOClose;
	
	public GameObject mGOListCamera;
	public GameObject mGOListTopLeft;
	public GameObject mGOListBottomRight;
	
	public GameObject mGOPanelResultList;
	public GameObject mGOPanelSearchResult;
	
	private string[] mTypes;
	public string[] types {
		get {
			return this.mTypes;
		}
		set {
			this.mTypes = value;
		}
	}
	
	public Level mLevel;
	public Level level {
		get {
			return this.mLevel;
		}
		set {
			this.mLevel = value;
		}
	}
	public UserLevel mUserLevel;
	public UserLevel userLevel {
		get {
			return this.mUserLevel;
		}
		set {
			this.mUserLevel = value;
		}
	}
	
	private string mImgUrl;
	public string imgUrl {
		get {
			return this.mImgUrl;
		}
		set {
			this.mImgUrl = value;
		}
	}
	
	private bool mInMachine = false;
	public bool inMachine {
		get {
			return mInMachine;
		}
		set {
			mInMachine = value;
		}
	}
	
	// Use this for initialization
	void Start () {
		
		
		// Inside the machine there is no close button, so the dialog ends only through hideDialog.
		if(mInMachine){
			mGOClose.SetActiveRecursively(false);
		}
		
		OnStart();
	}
	
	// Update is called once per frame
	void Update () {
		OnUpdate();
	}
	
	public override void OnStart(){
		
		// The loading indicator is hidden only when a texture arrives, so on a null texture it
		// stays visible.
		ImageCache.get(this.gameObject,imgUrl,delegate(Texture2D tt,object tag){
			if(tt != null){
				mGOLoading.SetActiveRecursively(false);
				NGUIUtil.setTextureContent(mGOSprtContent,tt);
			}
		});
		setupListViewport();
		
	}
	
	public void setupListViewport(){
		// If any of the three references is unassigned, the viewport is left as it is.
		if(mGOListCamera != null && mGOListTopLeft != null && mGOListBottomRight != null){
			UIViewport cameraViewport = mGOListCamera.GetComponent<UIViewport>();
			
			Debug.Log("NGUITools.FindCameraForLayer(LayerMask.NameToLayer()): " + NGUITools.FindCameraForLayer(LayerMask.NameToLayer("models")));
			cameraViewport.sourceCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("models"));
			cameraViewport.topLeft = mGOListTopLeft.transform;
			cameraViewport.bottomRight = mGOListBottomRight.transform;
		}
	}
	
	/// <summary>
	/// Ensures the list is built only once; OnUpdate clears it after the first successful pass.
	/// </summary>
	private bool mUpdate = true;
	
	public override void OnUpdate(){
		// While types is still null, building waits and is tried again every frame.
		if(mUpdate && mTypes != null){
			int i = 0;
			
			UIDraggableCamera draggableCamera = mGOListCamera.GetComponent<UIDraggableCamera>();
			Dictionary<string,GameObject> groupDics = new Dictionary<string, GameObject>();
			foreach(string type in mTypes){
				GameObject goItem = null;
				// Null entries get no row and do not advance i, so types {"A", null, "B"} gives
				// rows type_0 and type_1.
				if(type != null){
					goItem = Instantiate(Resources.Load("Prefab/NewUI/ExchangeDialogItem")) as GameObject;
					goItem.layer = this.gameObject.layer;
					
					goItem.name = "type_" + i;
					goItem.transform.parent = mGOPanelResultList.transform;
					goItem.transform.localPosition = new Vector3(0 ,0 ,0);
					goItem.transform.localScale = new Vector3(1 ,1 ,1);
					GameObject goName = goItem.transform.FindChild("lbl_name").gameObject;
					NGUIUtil.setLblContent(goName,type);
					
					GameObject goBtn = goItem.transform.FindChild("sprite").gameObject;
					ExchangeButton btn = goBtn.GetComponent<ExchangeButton>();
					btn.target = gameObject;
					btn.type = type;
					++i;
					
					// groupDics is local and only collects rows; a repeated type string makes Add
					// throw.
					groupDics.Add(type,goItem);
				}
				// This is reached only for null entries.
				if(goItem == null){
					continue;
				}
				
				
				UIDragCamera dragCamera = goItem.GetComponent<UIDragCamera>();
				if(dragCamera != null){
					dragCamera.draggableCamera = draggableCamera;
				}
				
				goItem.SetActiveRecursively(true);
			}
			
			
			// After all rows exist, sizes the viewport, moves the rows to the list layer and lets
			// the table lay them out.
			NGUIUtil.setViewportSize(mGOListCamera,1.2f);
			NGUIUtil.updateLayers(mGOPanelResultList,LayerMask.NameToLayer("list"));
			NGUIUtil.repositionTable(mGOPanelResultList);
			
			mUpdate = false;
		}
	}
	
	public void exchangeClick(string type){
		Debug.Log("exchangeClick:" + type);
		
		// Sends the user level's type and number with the chosen type; if the response is null,
		// nothing happens and the dialog stays open.
		WeltelixAPI.Play.finishLevel(mUserLevel.levelType.Value,mUserLevel.levelNum.Value,type,new RPC.Callback((res,header)=>{
			if(res != null){
				FinishLevelResult ss = JsonUtil.DeserializeObject<FinishLevelResult>(res);
				if(ss != null && ss.code == 0){
					
					LevelManager.updateUserLevel(null);
					
					// Raises the cached user level by one on the client.
					UserManager.updateUserLevel(UserManager.getUser().level + 1);
					
					LevelUPAnim.show(GameObject.Find("MachineToastCamera"),new Vector3(0,460,0),"在“已完成的奖品”中查看奖品的详细情况！","duihuanchenggong",null);
					
					// The one-second delay keeps the animation or the toast visible before the
					// dialog closes.
					StartCoroutine(hideDialogYield(1f));
				}else{
					ScenesManager.showToast(GameObject.Find("MachineToastCamera"),"兑换失败~",3,new Vector3(0,0,0),"xiaoxiong_2");
					StartCoroutine(hideDialogYield(1f));
				}
				
			}
		}));
	}
	
	public IEnumerator hideDialogYield(float time){
		yield return new WaitForSeconds(time);
		
		ScenesBase.hideDialog();
	}
	
	public void doClose(){
		// Closes at once, without the delay used after an exchange.
		ScenesBase.hideDialog();
	}
}

/*
 * Runs the photo flow for showing off a prize. goCamera replaces the "AwardCamerDialog1" dialog
 * with a new instance named "ShowOff", passes on the item and target, and asks the platform layer
 * to take and upload a photo. getIconUrlCallback receives the uploaded image name and calls
 * upload, which posts the item, image and user data; on success it switches the dialog to the
 * submitted state and reloads the exchange order list. mSubmit and mUpload decide whether a close
 * or click destroys the dialog or shows a toast.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AwardCamerDialog2 : MonoBehaviour {
	public GameObject award;
	public GameObject content;
	public GameObject spriteIcon;
	public GameObject loadingSprite;
	/// <summary>
	/// Blocks repeat takePhoto requests until a callback with an empty name sets it back to true.
	/// </summary>
	private bool showUpdate = true;
	/// <summary>
	/// Stays true until upload succeeds. Until then, close and click show warnings instead of
	/// closing directly.
	/// </summary>
	private bool mSubmit=true;
	/// <summary>
	/// Lets the first close during upload only warn; the second close destroys the dialog.
	/// </summary>
	private bool mUpload=true;
	private GoodItem mGoodItem;
	private GameObject mTarget;
	private bool mAndroidUpload;
	private string iconUrl;
	
	public void setGoodItem(GoodItem goodItem){
		mGoodItem = goodItem;
	}
	
	public void setTarget(GameObject target){
		mTarget = target;
	}
	// Use this for initialization
	void Start () {
		AudioMgr.configSceneButtonSound ();
	}

	//关闭弹窗
	void doClose(){
		Transform mTF = ScenesManager2.mDialogContainer.transform.FindChild("AwardCamerDialog1");
		if(mTF != null){
			Destroy (mTF.gameObject);	
		}
	}
	//点击添加
	void goCamera () {
		// takeCamera runs on this instance, so this instance's showUpdate is cleared, not the new
		// ShowOff copy's.
		Debug.Log ("goCamera..");
		ScenesManager2.dismissDialog ("AwardCamerDialog1");
		GameObject mGO = (GameObject)Instantiate (Resources.Load ("Prefab/NewUI2/AwardCamerDialog2")) as GameObject;
		if (mGO != null) {
			mGO.name = "ShowOff";
			AwardCamerDialog2 mACD = mGO.GetComponent<AwardCamerDialog2> ();
			mACD.setGoodItem(mGoodItem);
			mACD.setTarget(mTarget);
			NGUIUtil.updateLayers (mGO, ScenesManager2.mDialogContainer.layer);
			mGO.transform.parent = ScenesManager2.mDialogContainer.transform;
			mGO.transform.localScale = new Vector3 (1, 1, 1);
			mGO.transform.localRotation = Quaternion.identity;
			mGO.transform.localPosition = new Vector3 (0, 0, 0);
			takeCamera();
		}
	}

	void takeCamera(){
		string urlAction = "http://www.upload.example/uploadImage_Upload.action";
		Debug.Log ("unity takeCamera");
		// This check allows only one photo request at a time.
		if (showUpdate) {	
			Debug.Log ("urlAction:"+urlAction);
			Platform.App.takePhoto(urlAction, "takePhoto");
			showUpdate = false;
		}
	}
	

	
	  //关闭晒奖弹窗
	void doCloseShowOff(){
		Debug.Log ("doCloseShowOff");
		Transform mTF = ScenesManager2.mDialogContainer.transform.FindChild("ShowOff");
		if(mTF != null){
			if(mSubmit){
				if(mUpload){
					mUpload = false;
					ScenesManager.showToast(gameObject, "中断可能会导致晒奖失败··",3, new Vector3(0,0,0),"xiaoxiong");
				}else{
					Destroy (mTF.gameObject);
				}
			}else{
				Destroy(mTF.gameObject);				
			}	
		}
	}

	void doCloseDialog(){
		Transform mTF = ScenesManager2.mDialogContainer.transform.FindChild("ShowOff");
		if(mTF != null){
			ScenesManager.showToast(gameObject,"晒奖失败··",3, new Vector3(0,0,0),"xiaoxiong");
			Destroy (mTF.gameObject);
		}
	}

	void doClickShowOff(){
		Debug.Log ("doClickShowOff");
		Transform mTF = ScenesManager2.mDialogContainer.transform.FindChild("ShowOff");
		if(mTF != null){
			if(mSubmit){
				ScenesManager.showToast(gameObject, "上传中,请稍等..",3, new Vector3(0,0,0),"xiaoxiong");
			}else{
				Destroy(mTF.gameObject);				
			}	
		}
	}

	void upload(){
		Debug.Log("upload ... "+mSubmit);
		// Needs a non-empty iconUrl, an item and no earlier success; otherwise nothing is posted.
		if(mSubmit&&(iconUrl!=null) && iconUrl.Length>0 && mGoodItem!=null){
			User mUser = UserManager.getUser();
			int vip = UserManager.getUserVip();
			WeltelixAPI.PropShop.showOff(mGoodItem.id.Value,mGoodItem.name,mGoodItem.orderId,"", iconUrl,mUser.figureUrl,vip,new RPC.Callback(null,(string res, System.Net.WebHeaderCollection headers) => { 
						Debug.Log ("doSubmit  res:"+res);
						if(res != null && res.Length>0){
							Result ret = JsonUtil.DeserializeObject<Result>(res);
							if(ret != null){
								if(ret.code == 0){
									NGUIUtil.setSpriteContent(spriteIcon,"photo frame");
									award.SetActiveRecursively(true);
									loadingSprite.SetActiveRecursively(false);
									NGUIUtil.setLblContent(content,"晒奖图片已经提交\n通过审核可以得到5钻石奖励");
									refreshMyAward();
									// From this point, doCloseShowOff and doClickShowOff destroy
									// ShowOff directly.
									mSubmit = false;
								}
							}
						}
			}, null, null));
		}
	}

	void refreshMyAward(){
		// Requests up to 1000 orders starting at 0. mTarget must be set, or sending doRefresh
		// throws.
		WeltelixAPI.PropShop.getExchangeOrderList(0, 1000, new RPC.Callback(null,(string res, System.Net.WebHeaderCollection headers) => { 
			Debug.Log("refreshMyAward updateExchangeAward:"+res);
			if(res != null && res.Length > 0){
				ResultTemplate<List<GoodItem>> ret = JsonUtil.DeserializeObject<ResultTemplate<List<GoodItem>>>(res);
				if(ret != null){
					if(ret.code == 0){
						if (ret.data != null) {
							AwardManager.setExchangeAwardList(ret.data);
							mTarget.SendMessage("doRefresh");
						}
					}
				}
			}
		}, null, null));
	}

	public void getIconUrlCallback(string name){
		Debug.Log("getIconUrlCallback:"+name);
		// An empty name allows a new photo, then closes ShowOff with a failure toast.
		if(name==null || name.Length==0){
			showUpdate = true;
			doCloseDialog();
		}else{
			iconUrl = name;
			// On Android, the upload starts only after the image loads as a non-null texture; on
			// other platforms it starts at once.
			if(Application.platform == RuntimePlatform.Android){
				ImageCache.get(gameObject,name, (Texture2D txtr, object obj) => {
					Debug.Log("ImageCacheSet: " + txtr);
					if(txtr != null) {
						NGUIUtil.setTextureContent(award,txtr);
						award.SetActiveRecursively(false);
						upload();
					}
				});
			}else{
				upload();
			}
			
		}
	}

	public void pictureCallback(string name){
		Debug.Log("pictureCallback:"+name);
		// Only shows a preview, and only on iPhone; this path never uploads.
		if(name==null || name.Length == 0){
			showUpdate = true;
		}else{
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				ImageCache.get(gameObject,name, (Texture2D txtr, object obj) => {
					Debug.Log("ImageCacheSet: " + txtr);
					if(txtr != null) {
						NGUIUtil.setTextureContent(award,txtr);
						award.SetActiveRecursively(false);
					}
				});
			}
		}
	}

	IEnumerator LoadTexture(string path)
	{
		WWW www = new WWW(path);
		do{}while(!www.isDone);
		yield return www;
		if (www.texture != null) {
			NGUIUtil.setTextureContent(award,www.texture);
		}
	}
}

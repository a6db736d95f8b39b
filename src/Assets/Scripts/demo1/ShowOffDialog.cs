/*
 * Dialog for photographing a prize and submitting a show-off post. takeCamera asks Platform.App to
 * take and upload a photo and shows a loading sprite. The result comes back through
 * getIconUrlCallback, which gives the uploaded URL, and pictureCallback, which gives the image to
 * preview. doSubmit sends the item, the input text and the URL through PropShop.showOff. On code 0
 * it closes and calls showOffCallback on the parent. showUpdate and mSubmit block repeated
 * captures and submits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ionic.Zlib;

public class ShowOffDialog : ScenesBase {


	private GoodItem mGoodItem;
	
	private GameObject parentGameObject;

	public GameObject inputObj;
	public GameObject showoffSpriObj;
	public GameObject showoffTextureObj;
	public GameObject showoffSpriLoading;

	private string iconUrl;
	private string callbackString;
	
	public void setGoodItem( GoodItem p ){
		mGoodItem = p;
	}
	
	public void setParentGameObject( GameObject p ){
		parentGameObject = p;
	}

	private bool showUpdate = true;
	private bool mUpdate = true;
	private bool mSubmit = true;

	void Start () {
		showoffSpriLoading.SetActiveRecursively(false);
		showoffTextureObj .SetActiveRecursively(false);
		showoffSpriObj    .SetActiveRecursively(true);
	}

	void Update(){
		// Runs once on the first frame and restores the placeholder sprite state.
		if (mUpdate) {
			showoffSpriLoading.SetActiveRecursively(false);
			showoffSpriObj    .SetActiveRecursively(true);
			showoffTextureObj .SetActiveRecursively(false);
			mUpdate = false;
		}
	}

	void takeCamera(){
		string urlAction = "http://www.photo-upload.example/uploadImage_Upload.action";
		Debug.Log("unity takeCamera");
		// Only one capture at a time. showUpdate turns true again only when a callback reports an
		// empty result, and a successful capture leaves it false.
		if( showUpdate ){
			Debug.Log("urlAction:" + urlAction);
			Platform.App.takePhoto( urlAction, "takePhoto" );
			showUpdate = false;
			showoffSpriLoading.SetActiveRecursively(true);
			showoffSpriObj    .SetActiveRecursively(false);
			showoffTextureObj .SetActiveRecursively(false);
		}
	}
	
	void doClose(){
		hideDialog ();
	}
	
	public void doSubmit(){
		if( mSubmit ){
			Debug.Log ( "doSubmit:" + iconUrl );
			// Needs a non-empty iconUrl from getIconUrlCallback and a GoodItem; otherwise it only
			// shows a prompt toast.
			if( iconUrl != null && iconUrl.Length > 0 && mGoodItem != null ){
				User user = UserManager.getUser();
				int userVip = UserManager.getUserVip();
				string content = NGUIUtil.getInputValue( inputObj );
				
				WeltelixAPI.PropShop.showOff( mGoodItem.id.Value , mGoodItem.name, mGoodItem.orderId, content, iconUrl, 
				                           user.figureUrl, userVip, new RPC.Callback (null, delegate(string res, System.Net.WebHeaderCollection headers) {
					Debug.Log("doSubmit  res:" + res);
					if( res != null && res.Length > 0 ){
						Result result = JsonUtil.DeserializeObject<Result>( res );
						// Success needs a parsed Result with code 0. An empty response, a null
						// code or any other code re-enables submit.
						if( result != null && result.code != null && result.code.Value == 0 ){
							ScenesBase.showToast( "晒将成功啦，审核通过就能获得金币奖励哦~", "xiaoxiong" );
							hideDialog();
							
							parentGameObject.SendMessage( "showOffCallback" );
						}else{	// 晒将失败了， 下次再来
							mSubmit = true;
						}
					}else{ // 晒将失败了， 下次再来
						mSubmit = true;
					}
				}));
				// Cleared right after the request is sent, so taps during the request do nothing.
				// After success the dialog hides and the flag stays false.
				mSubmit = false;
			}else{
				ScenesBase.showToast( "先拍摄一张奖品照片吧~", "xiaoxiong_2" );
			}
		}

	}

	public void getIconUrlCallback( string name ){
		Debug.Log("getIconUrlCallback:" + name);
		// An empty name means the capture or upload failed, so the camera is re-enabled and the
		// placeholder comes back.
		if( name == null || name.Length == 0 ){
			showUpdate = true;
			showoffSpriObj    .SetActiveRecursively(true);
			showoffTextureObj .SetActiveRecursively(false);
			showoffSpriLoading.SetActiveRecursively(false);
		}else{
			// Stored for doSubmit. The texture object becomes visible here, not in
			// pictureCallback.
			iconUrl = name;
			showoffSpriObj    .SetActiveRecursively(false);
			showoffTextureObj .SetActiveRecursively(true);
			showoffSpriLoading.SetActiveRecursively(false);
		}
	}


	public void pictureCallback( string name ){
		Debug.Log("pictureCallback:" + name);
		if( name == null || name.Length == 0 ){
			showUpdate = true;
			showoffSpriObj    .SetActiveRecursively(true);
			showoffTextureObj .SetActiveRecursively(false);
			showoffSpriLoading.SetActiveRecursively(false);
		}else{
			callbackString = "ok";
			// On iOS the name goes straight to ImageCache. On Android it becomes a file URL under
			// persistentDataPath. On other platforms no preview loads.
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				ImageCache.get (gameObject, name, delegate(Texture2D txtr, object obj) { 
					Debug.Log ("ImageCacheSet: " + txtr);
					if (txtr != null) {
						NGUIUtil.setTextureContent (showoffTextureObj, txtr);
					} 
				});
			} else if (Application.platform == RuntimePlatform.Android) {
				string path = "file://" + Application.persistentDataPath + "/" + name;
				StartCoroutine (LoadTexture (path));
			}
		}
	 }
	private IEnumerator LoadTexture(string path)
	{
		WWW www = new WWW(path);
		while (!www.isDone) { }
		yield return www;		
		if (www.texture != null) {
			NGUIUtil.setTextureContent (showoffTextureObj, www.texture);
		}
	}
}

/*
 * Drives a settings screen with three tabs: settings toggles, account info and an about page.
 * Start fills the fixed labels, sends async requests for the phone number and user detail, picks
 * the opening tab and registers for binding updates. Server callbacks and input dialogs only store
 * values and set mUpdate; Update then copies them into the labels and checkboxes once per change.
 * The music and sound toggles write settings and notify the rest of the scene, and binding results
 * arrive as a string in LoginEnd.
 */
using JsonFx.Json;
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using static Platform;

public class Setup2 : MonoBehaviour {

	public GameObject mGOLblPhone;
	public GameObject mGOLblName;
	public GameObject mGOLblAddress;
	public GameObject mGOLblId;
	public GameObject mGOLblVersion;
	public GameObject musicObj;
	public GameObject soundObj;
	public GameObject mGOChkBoxQQ;
	public GameObject mGOChkBoxWeibo;
	public GameObject mGOLblQQNickname;
	public GameObject mGOLblWeiboNickname;
	public GameObject mGOSprtSina;
	public GameObject mGOLblSina;
	public GameObject mGOChkBoxSina;
	public GameObject[] mGOPanel;
	public GameObject[] mGOSprt1;
	public GameObject[] mGOSprt2;

	/// <summary>
	/// Dirty flag: when true, the next Update redraws every label and checkbox and then clears it.
	/// It starts true so the first frame draws.
	/// </summary>
	private bool mUpdate = true;
	private string mPhone;
	private string mName;
	private string mAddress;
	/// <summary>
	/// Reentry guard for toWeixin; it is false only while that method runs.
	/// </summary>
	private bool mWeixin = true;
	/// <summary>
	/// These start true, so the first setMusic and the first setSound call only clear them and
	/// change no setting.
	/// </summary>
	private bool mMusic = true;
	private bool mSound = true;
	private int mStartPage;
	/// <summary>
	/// One-shot request for the opening tab. Start consumes and clears it; otherwise mStartPage is
	/// used, which is 0 unless setStartPage ran first.
	/// </summary>
	public static int? showTab = null;
	
	void Start () {
		gameObject.name = "LoginCamera";
		AudioMgr.configSceneButtonSound();
		// The ID label is filled only when a user exists.
		if(UserManager.getUser() != null){
			NGUIUtil.setLblContent(mGOLblId, "ID: " + UserManager.getUser().id.Value + "");
		}
		NGUIUtil.setLblContent(mGOLblVersion, "Version: " + App.getAppVersionName());
		
		getPhoneNum ();
		getUserdetail ();
		
		if(showTab.HasValue){
			mStartPage = showTab.Value;
			showTab = null;
		}
		setTopTab(mStartPage);
		
		UserManager.registUpdateBindingListener(new UserManager.UpdateDoubleListener<Binding, Binding>(updateBinding));
		UserManager.updateBinding();
		
		// The guide dialog opens only on the first tab. showInfo and showAbout later mark it as
		// shown and close it.
		if(mStartPage == 0){
			showNewGuide();
		}
	}
	
	/// <summary>
	/// Both arguments are ignored, because Update reads the current bindings itself.
	/// </summary>
	public void updateBinding(Binding b1, Binding b2) {
		Debug.Log("setup-updateBinding");
		mUpdate = true;
	}
	
	public void setStartPage (int index) {
		mStartPage = index;
	}
	
	void Update () {
		if(mUpdate){
			NGUIUtil.setLblContent(mGOLblPhone, mPhone);
			NGUIUtil.setLblContent(mGOLblName, mName);
			NGUIUtil.setLblContent(mGOLblAddress, mAddress);
			
			NGUIUtil.setCheckBoxStatus(musicObj, SettingMgr.getBackgroundMusic());
			NGUIUtil.setCheckBoxStatus(soundObj, SettingMgr.getSoundEffect());
			
			// A non-null binding ticks its checkbox. When the name is also known, the checkbox is
			// made unclickable and the nickname is shown.
			Binding qq = UserManager.getQQBinding();
			Binding weibo = UserManager.getSinaBinding();
			NGUIUtil.setCheckBoxStatus(mGOChkBoxQQ, qq != null);
			NGUIUtil.setCheckBoxStatus(mGOChkBoxWeibo, weibo != null);
			if(qq != null && qq.name != null){
				NGUIUtil.setWidgetUnClickable(mGOChkBoxQQ);
				NGUIUtil.setLblContent(mGOLblQQNickname, qq.name);
			}
			if(weibo != null && weibo.name != null){
				NGUIUtil.setWidgetUnClickable(mGOChkBoxWeibo);
				NGUIUtil.setLblContent(mGOLblWeiboNickname, weibo.name);
			}
			
			mUpdate = false;
		}
		// The Sina widgets are hidden on every frame, so activating them elsewhere has no lasting
		// effect.
		if(mGOSprtSina.active){
			mGOSprtSina.SetActiveRecursively(false);
		}
		if(mGOLblSina.active){
			mGOLblSina.SetActiveRecursively(false);
		}
		if(mGOChkBoxSina.active){
			mGOChkBoxSina.SetActiveRecursively(false);
		}
	}
				
	/// <summary>
	/// isPhone checks the untrimmed input, so surrounding spaces make it fail. Valid input is
	/// stored and sent, and a non-zero result code shows a failure toast while the label keeps the
	/// new number.
	/// </summary>
	public void iptPhone () {
		InputDialog2.show(mPhone, (val) =>{
			if(isPhone(val)){
				mPhone = val.Trim();
				if(val != null && val.Trim().Length > 0){
					WeltelixAPI.User.changePhoneNum(val.Trim(),  new RPC.Callback (null, new RPC.OnSuccess((res, headers) =>{
						if(res != null){
							Result ret = JsonUtil.DeserializeObject<Result>(res);
							if(ret != null){
								if(!0.Equals(ret.code)){
									ScenesManager.showToast(gameObject, "修改失败", 3L, new Vector3(0, 0, 0), "xiaoxiong_2");
								}
							}
						}
					}), null, null));
				}
				mUpdate = true;
			} else {
				ScenesManager.showToast(gameObject, "手机号格式错误", 3L, new Vector3(0, 0, 0), "xiaoxiong_2");
			}
		});
	}
	
	/// <summary>
	/// Any input is stored locally after trimming. Only non-empty values are sent, and with no
	/// callback, so a server failure goes unreported.
	/// </summary>
	public void iptName () {
		InputDialog2.show(mName, (val) =>{
			mName = val.Trim();
			if(val != null && val.Trim().Length > 0){
				WeltelixAPI.User.changeUserDetailName(val.Trim(), null);
			}
			mUpdate = true;
		});
	}
	
	public void iptAddress () {
		InputDialog2.show(mAddress, (val) =>{
			mAddress = val.Trim();
			if(val != null && val.Trim().Length > 0){
				WeltelixAPI.User.changeUserDetailAddress(val.Trim(), null);
			}
			mUpdate = true;
		});
	}
	
	/// <summary>
	/// Accepts 11 digits that start with 1 and have a second digit from 3 to 9. For example,
	/// 13812345678 matches, 12345678901 fails on its second digit, and 1381234567 is one digit
	/// short.
	/// </summary>
	private bool isPhone (string str) {
		if(str == null || str.Length == 0){
			return false;
		}
		return Regex.IsMatch (str, "^1[3-9][0-9]{9}$");
	}
	
	/// <summary>
	/// On code 0 with a phone present, the number is also written to the cached user object.
	/// </summary>
	private void getPhoneNum () {
		WeltelixAPI.User.getPhoneNum (new RPC.Callback (null, new RPC.OnSuccess((res, headers) =>{
			if(res != null && res.Length > 0){
				GetPhoneNumResult ret = JsonUtil.DeserializeObject<GetPhoneNumResult>(res);
				if(ret != null){
					if(0.Equals(ret.code) && ret.data != null && ret.data.phone != null){
						UserManager.getUser().phoneNum = ret.data.phone;
						mPhone = ret.data.phone;
						mUpdate = true;
					}
				}
			}
		}), null, null));
	}
	
	/// <summary>
	/// On code 0 the detail is stored in UserManager even when data is null. The name and address
	/// fields change only when it is not null.
	/// </summary>
	private void getUserdetail () {
		WeltelixAPI.User.getUserDetail(new RPC.Callback (null, new RPC.OnSuccess((res, headers) =>{
			if(res != null && res.Length > 0){
				DDebug.Log("res: " + res);
				ResultTemplate<UserDetail> ret = JsonUtil.DeserializeObject<ResultTemplate<UserDetail>>(res);
				if(ret != null){
					if(0.Equals(ret.code)){
						UserDetail userInfo = ret.data;
						UserManager.setUserDetail(userInfo);
						if(userInfo != null){
							mName = userInfo.name;
							mAddress = userInfo.addr;
						}
						mUpdate = true;
					}
				}
			}
		}), null, null));
	}
	
	public void showSetup () {
		setTopTab(0);
	}
	
	/// <summary>
	/// Leaving the first tab marks the WeiXin guide as shown and closes any open dialog, the guide
	/// included.
	/// </summary>
	public void showInfo () {
		setTopTab(1);
		NewGuide2.hadShown("WeiXin", "WeiXin1");
		ScenesManager2.dismissDialog();
	}
	
	public void showAbout () {
		setTopTab(2);
		NewGuide2.hadShown("WeiXin", "WeiXin1");
		ScenesManager2.dismissDialog();
	}
	
	/// <summary>
	/// For a user still in the new-user guide, the guide is committed to the server and closed
	/// before the external page opens.
	/// </summary>
	private void toWeixin () {
		if(mWeixin){
			mWeixin = false;
			if(UserManager.isNewGuide()){
				commitNewerGuide();
				NewGuide2.hadShown("WeiXin", "WeiXin1");
				ScenesManager2.dismissDialog();
			}
			Application.OpenURL("http://wechat-account.example/r/official");
			mWeixin = true;
		}
	}
	
	/// <summary>
	/// Only a code-0 response upgrades the local user's guide status.
	/// </summary>
	private void commitNewerGuide() {
		WeltelixAPI.Store.commitNewerGuide(new RPC.Callback (null, new RPC.OnSuccess((res, headers) =>{
			if(res != null && res.Length > 0){
				Result ret = JsonUtil.DeserializeObject<Result>(res);
				if(ret != null){
					if(0.Equals(ret.code)){
						UserManager.setUserNewGuideVip();
					}
				}
			}
		}), null, null));
	}
	
	/// <summary>
	/// mGOSprt2 holds two sprites per tab and mGOSprt1 holds one. For index 1, mGOSprt2 elements 2
	/// and 3 turn on, every mGOSprt1 entry except element 1 stays on, and only mGOPanel[1] is
	/// active. mGOSprt2 needs at least 2*index+2 entries.
	/// </summary>
	private void setTopTab (int index) {
		for (int i = 0; i < mGOSprt2.Length; i++) {
			mGOSprt2[i].SetActiveRecursively(false);
		}
		for (int i = 0; i < mGOSprt1.Length; i++) {
			mGOSprt1[i].SetActiveRecursively(!(i == index));
		}
		mGOSprt2[index*2].SetActiveRecursively(true);
		mGOSprt2[2*index+1].SetActiveRecursively(true);
		
		for (int i = 0; i < mGOPanel.Length; i++) {
			mGOPanel[i].SetActiveRecursively(i==index);
		}
	}
	
	public void goBack() {
		ScenesManager2.goBack();
	}
	
	/// <summary>
	/// The first call is swallowed. Later calls store the setting, sync the checkbox and ask every
	/// scene root to run configBackgroundMusic; roots without that method are skipped silently.
	/// </summary>
	public void setMusic(bool isCheck) {
		Debug.Log("setMusic:" + isCheck);
		if(mMusic){
			mMusic = false;
		} else {
			SettingMgr.setBackgroundMusic(isCheck);
			NGUIUtil.setCheckBoxStatus(musicObj, isCheck);
			UnityUtil.VisitSceneRoots(delegate(GameObject go) {
				go.SendMessage("configBackgroundMusic", null, SendMessageOptions.DontRequireReceiver);
				return false;
			});	
		}
	}
	
	/// <summary>
	/// Follows the same first-call rule as setMusic, then reconfigures the scene's button sounds.
	/// </summary>
	public void setSound(bool isCheck) {
		Debug.Log("setSound:" + isCheck);
		if(mSound){
			mSound = false;
		} else {
			SettingMgr.setSoundEffect(isCheck);
			NGUIUtil.setCheckBoxStatus(soundObj, isCheck);
			AudioMgr.configSceneButtonSound();	
		}
	}
	
	public void toBindWeibo() {
		Platform.Binding.startBinding(Constants.Binding.getBindingUrl(Constants.Binding.TYPE_WEIBO, UserManager.getUser().id.Value, null, false), Constants.Binding.TYPE_WEIBO, -1L, string.Empty);
	}
	
	public void toBindQQ() {
		Platform.Binding.startBinding(Constants.Binding.getBindingUrl(Constants.Binding.TYPE_OPEN_QQ, UserManager.getUser().id.Value, null, false), Constants.Binding.TYPE_OPEN_QQ, -1L, string.Empty);
	}
	
	/// <summary>
	/// A code-0 result refreshes the bindings and user info. Otherwise the server message replaces
	/// the default failure text unless it reads false in any letter case. mUpdate is set even for
	/// empty input.
	/// </summary>
	public void LoginEnd(string res) {
		Debug.Log ("LoginEnd:" + res);
		if(res != null && res.Length > 0){
			LoginResult result = JsonUtil.DeserializeObject<LoginResult>(res);
			string reason;
			if(result != null && 0.Equals(result.code)){
				UserManager.updateBinding();
				UserManager.updateUserInfo();
				ScenesManager.showToast(this.gameObject, "绑定成功！", 3L, new Vector3(0, 0, 0), "xiaoxiong_2");
			} else {
				reason = "绑定失败";
				if(result != null && result.msg != null && !"false".Equals(result.msg.ToLower())){
					reason = result.msg;
				}
				ScenesManager.showToast(this.gameObject, reason, 3L, new Vector3(0, 0, 0), "xiaoxiong_2");
			}
		}
		mUpdate = true;
	}
	
	public void OnDestroy() {
		// Under C# delegate equality, a new delegate over the same method and instance compares
		// equal to the one registered in Start.
		UserManager.unregistUpdateBindingListener(new UserManager.UpdateDoubleListener<Binding, Binding>(updateBinding));
	}
	
	/// <summary>
	/// Loads the guide prefab only while NewGuide2 reports it unseen. Passing false keeps the
	/// dialog backdrop hidden.
	/// </summary>
	public void showNewGuide(){
		if(NewGuide2.shouldShow("WeiXin", "WeiXin1")){
			GameObject go = Util.LoadPrefab("Prefab/NewGuide2/WeiXinGuide2");
			if(go != null){
				ScenesManager2.showDialog(go, false);
			}
		}
	}
}

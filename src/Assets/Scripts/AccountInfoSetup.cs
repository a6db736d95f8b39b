/*
 * Account settings panel. OnStart takes the cached user and starts three asynchronous requests:
 * two phone lookups and one user-detail lookup. Their callbacks store results in mUser or
 * mUserDetail, or write labels directly, and set mUpdate. OnUpdate copies the stored data to the
 * labels and gender checkboxes once each time mUpdate is set, then clears it. The remaining public
 * handlers change gender, open prefab dialogs, log out, or close the panel in the way chosen by
 * setSystemSet.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Net;
using UnityEngine;

public class AccountInfoSetup : ScenesBase
{
	//===================通过inspect 面板赋值的成员变量===============
	public GameObject mGOLblNickname;
	public GameObject mGOLblUserId;
	public GameObject mGOLabelReceiver;
	public GameObject mGOLabelAddress;
	public GameObject mGOLabelPhoneNum;
	public GameObject mGOLabelPasswd;
	public GameObject mGOCheckBoxBoy;
	public GameObject mGOCheckBoxGirl;
	
	User mUser;
	UserDetail mUserDetail;
	/// <summary>
	/// Starts true so the first OnUpdate draws the cached user before any reply arrives.
	/// </summary>
	bool mUpdate = true;
	bool mSystemSet = false;
	
	public override void OnStart()
	{
		mUser = UserManager.getUser();
		loadUserInfo();
		getPhoneNum();
		getUserdetail();
	}
	
	public override void OnUpdate()
	{
		if(mUpdate){
			if(mUser != null){
				NGUIUtil.setLblContent(mGOLblNickname, mUser.nickname);
				if(mUser.id.HasValue){
					// The ID label is written only when an id exists; otherwise it keeps its
					// previous text.
					NGUIUtil.setLblContent(mGOLblUserId, " ID:"+mUser.id.Value);
				}
				NGUIUtil.setLblContent(mGOLabelPhoneNum, mUser.phoneNum);
				// A missing gender counts as 0, so null gender shows the girl box checked and the
				// boy box cleared.
				int gender = mUser.gender == null ? 0 : mUser.gender.Value;
				NGUIUtil.setCheckBoxStatus(mGOCheckBoxBoy, gender == 1);
				NGUIUtil.setCheckBoxStatus(mGOCheckBoxGirl, gender == 0);
			}
			if(mUserDetail != null){
				NGUIUtil.setLblContent(mGOLabelReceiver, mUserDetail.name);
				NGUIUtil.setLblContent(mGOLabelAddress, mUserDetail.addr);
			}
			// Cleared after one redraw; callbacks and gender handlers set it again to request the
			// next one.
			mUpdate = false;
		}
	}
	
	//加载用户信息
	private void loadUserInfo()
	{
		
		WeltelixAPI.User.getPhoneNum(new RPC.Callback(null, delegate(string res, WebHeaderCollection headers) {
			if(res != null && res.Length > 0){
				GetPhoneNumResult result = (GetPhoneNumResult)JsonUtil.DeserializeObject<GetPhoneNumResult>(res);
				if(result!=null){
					// The code must be present and zero; GetValueOrDefault alone would also accept
					// a missing code as 0.
					if(result.code.GetValueOrDefault() == 0 && result.code.HasValue && result.data!=null && result.data.phone!=null){
						String phoneNum = result.data.phone;
						// Writes the label directly, without touching mUser, and only for a valid
						// mobile pattern.
						if(isPhone(phoneNum)){
							NGUIUtil.setLblContent(mGOLabelPhoneNum, phoneNum);
						}
					}
					
				}
			}
		}, null, null));
		
	}
	
	//检查是否是手机
	public bool isPhone(string str)
	{
		if(str == null || str.Length == 0) return false;
		// Eleven digits, starting with 1, then 3-9: "13812345678" matches, "12812345678" fails on
		// its second digit, and "+8613812345678" fails on the leading sign.
		return Regex.IsMatch(str,"^1[3-9][0-9]{9}$");
	}
	
	//检查密码
	public void CheckPassword()
	{
		string phoneNum = NGUIUtil.getLabelValue(mGOLabelPhoneNum);
		// Reads the label rather than mUser, so the password dialog opens only once a valid number
		// is shown.
		if(isPhone(phoneNum)){
			GameObject objectPwd = GameObject.Instantiate(Resources.Load("Prefab/NewUI/ChangePwd")) as GameObject;
			ChangePwd mChangePwd = objectPwd.GetComponent<ChangePwd>();
			ScenesBase.showDialog(objectPwd);
		}else{
			ScenesBase.showToast("请先完成手机号验证", "xiaoxiong_2");
		}
	}
	
	//获取用户信息
	public void getUserdetail()
	{
		Debug.Log("begin get user detail");
		WeltelixAPI.User.getUserDetail(new RPC.Callback(null, delegate(string res, WebHeaderCollection headers) {
			if(res != null && res.Length > 0){
				Debug.Log("res: "+res);
				ResultTemplate<UserDetail> result = (ResultTemplate<UserDetail>)JsonUtil.DeserializeObject<ResultTemplate<UserDetail>>(res);
				if(result!=null && result.code.GetValueOrDefault() == 0 && result.code.HasValue){
					mUserDetail = result.data;	
					// An empty data field is replaced by a blank detail, so the stored detail and
					// the dialogs' inputs are not null after a successful reply.
					if(mUserDetail == null){
						mUserDetail = new UserDetail();
					}
					UserManager.setUserDetail(mUserDetail);
					mUpdate = true;
				}
			}
		}, null, null));
	}
	
	//获取电话号码
	public void getPhoneNum()
	{
		WeltelixAPI.User.getPhoneNum(new RPC.Callback(null, delegate(string res, WebHeaderCollection headers) {
			if(res != null && res.Length > 0){
				GetPhoneNumResult result = (GetPhoneNumResult)JsonUtil.DeserializeObject<GetPhoneNumResult>(res);
				if(result!=null){
					if(result.code.GetValueOrDefault() == 0 && result.code.HasValue && result.data!=null && result.data.phone!=null){
						mUser.phoneNum = result.data.phone;
						// The label is masked only when passwd is true; false or null leaves it
						// unchanged.
						if(result.data.passwd != null)
						{
							if(result.data.passwd.Value)
							{
								NGUIUtil.setLblContent(mGOLabelPasswd,"********");
							}
						}
						mUpdate = true;
					}
					
				}
			}
		}, null, null));
	}
	
	//改变性别 boy
	public void changeGenderBoy(bool check)
	{
		Debug.Log("changeGenderBoy: "+check);
		// Unchecked events are ignored, so clearing the other box does not send a second request.
		if(check){
			// Acts only on a change; a null gender also passes this test, since null != 1, and is
			// set.
			if(mUser.gender != 1){
				mUser.gender = 1;
				WeltelixAPI.User.changeUserGender(1);
				mUpdate = true;
			}
		}
	}
	
	//改变性别 girl
	public void changeGenderGirl(bool check)
	{
		Debug.Log("changeGenderGirl: "+check);
		if(check){
			if(mUser.gender != 0){
				mUser.gender = 0;
				WeltelixAPI.User.changeUserGender(0);
				mUpdate = true;
			}
		}
	}
	
	//改变收件人
	public void changeReceiver()
	{
		Debug.Log("changeReceiver");
		string receiverStr = NGUIUtil.getLabelValue(mGOLabelReceiver);
		GameObject receiverObj = GameObject.Instantiate(Resources.Load("Prefab/NewUI/ChangeReceiver")) as GameObject;
		ChangeReceiver mChangeReice = receiverObj.GetComponent<ChangeReceiver>();
		mChangeReice.setReceiver(receiverStr);
		// Both the shown text and the stored name are passed; the stored name is null until the
		// detail loads.
		mChangeReice.setUserDetailName(mUserDetail != null ? mUserDetail.name : null);
		ScenesBase.showDialog(receiverObj);
	}
	
	//改变收件人地址
	public void changeAddress()
	{
		Debug.Log("changeAddress");
		string addressStr = NGUIUtil.getLabelValue(mGOLabelAddress);
		GameObject addressObj = GameObject.Instantiate(Resources.Load("Prefab/NewUI/ChangeAddress")) as GameObject;
		ChangeAddress mChangeAddress = addressObj.GetComponent<ChangeAddress>();
		mChangeAddress.setAddress(addressStr);
		mChangeAddress.setUserDetailAddress(mUserDetail != null ? mUserDetail.addr : null);
		ScenesBase.showDialog(addressObj);
	}
	
	//检验验证码
	public void showValidateCodeDialog()
	{
		GameObject validateCodeObj = GameObject.Instantiate(Resources.Load("Prefab/NewUI/ValidateCode")) as GameObject;
		ValidateCode mValidateCode = validateCodeObj.GetComponent<ValidateCode>();
		// Hands over the phone label itself so the dialog can update it.
		mValidateCode.setUIPhoneNum(mGOLabelPhoneNum);
		ScenesBase.showDialog(validateCodeObj);	
	}
	
	//改变账户信息
	public void changeAccount()
	{
		// Logs out before showing the login content and hiding this dialog.
		LoginControl.logout();
		string sceneModelLoginName = "Prefab/NewUI/Login";
		ScenesBase.showContentWithName(sceneModelLoginName, true);
		ScenesBase.hideDialog();
	}
	
	//绑定手机
	public void toBindPhone()
	{
		if(mUser != null){
			// The bind dialog opens only when no phone number is stored; otherwise the call does
			// nothing.
			if(mUser.phoneNum == null || mUser.phoneNum.Length<=0){
				showValidateCodeDialog();
			}
		}
	}
	
	//是否是系统设置菜单
	public void setSystemSet(bool p)
	{
		mSystemSet = p;
	}
	
	//执行关闭逻辑
	public void doClose()
	{
		// When set through setSystemSet, closing swaps back to the system settings dialog instead
		// of just hiding.
		if (mSystemSet) {
			GameObject dialog = GameObject.Instantiate(Resources.Load("Prefab/NewUI/SystemSetting")) as GameObject;
			ScenesManager.switchDialogItem(dialog);
		} else {
			hideDialog();
		}
	}
}

/*
 * Collects a phone number and password for a LoginNew set through loginNew before start. The phone
 * input is prefilled with its last number. A complete form is handed to its phoneLogin and the
 * dialog hidden; closing clears its isPhoneLogin flag.
 */
using UnityEngine;

public class PhoneLogin : ScenesBase
{
	//===================通过inspect 面板赋值的成员变量===============
	public GameObject mGOIptPhone;
	public GameObject mGOIptPasswd;
	LoginNew mLoginNew;
	
	public override void OnStart()
	{
		if(mLoginNew!=null && mLoginNew.lastPhoneNum != null){
			NGUIUtil.setIptContent(mGOIptPhone, mLoginNew.lastPhoneNum);	
		}
	}
	
	public LoginNew loginNew{
		get{
			return mLoginNew;	
		}
		set{
			mLoginNew = value;	
		}
	}
	
	//执行登录逻辑
	public void doLoginWithPhone()
	{
		// Without a LoginNew there is nothing to log in with, so the dialog just closes.
		if(mLoginNew == null){
			hideDialog();
			return ;	
		}
		
		//获取输入值
		string phoneNum = NGUIUtil.getInputValue(mGOIptPhone);
		string pwd = NGUIUtil.getInputValue(mGOIptPasswd);
		// If either field is empty, the dialog stays open and nothing is sent.
		if(phoneNum != null && phoneNum.Length>0 && pwd!= null && pwd.Length>0){
			mLoginNew.phoneLogin(phoneNum, pwd);
			hideDialog();
		}
	}
	
	//关闭登录框
	public void doClose()
	{
		if(mLoginNew!=null){
			mLoginNew.isPhoneLogin = false;	
		}
		hideDialog();
	}
}

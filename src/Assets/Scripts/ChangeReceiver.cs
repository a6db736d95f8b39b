/*
 * Edits the recipient name the same way as the address dialog. The setters store the current
 * receiver and the user detail name before start, and the input is prefilled with the receiver.
 * ChangeRece sends a non-empty, changed value, then goes back to the account info dialog from the
 * response callback.
 */
using System;
using System.Net;
using UnityEngine;

public class ChangeReceiver : ScenesBase
{
	//===================通过inspect 面板赋值的成员变量===============
	public GameObject mGOInputObj;
	private string mReceiver;
	private string mUserDetailName;

	
	public override void OnStart()
	{
		AudioMgr.configSceneButtonSound();
		NGUIUtil.setIptContent(mGOInputObj, mReceiver);
	}
	
	//改变收件人
	public void ChangeRece()
	{
		string str = NGUIUtil.getInputValue(mGOInputObj);
		// An empty or unchanged name sends no request and keeps the dialog open.
		if(str != null && str.Length>0 && !(str.Equals(mUserDetailName))){
			WeltelixAPI.User.changeUserDetailName(str, new RPC.Callback(null, delegate(string res, WebHeaderCollection headers) {
				doClose();
			}, null, null));
		}
	}
	
	//执行关闭逻辑
	public void doClose()
	{
		hideDialog();
		GameObject dialog = GameObject.Instantiate(Resources.Load("Prefab/NewUI/AccountInfo")) as GameObject;
		ScenesManager.switchDialogItem(dialog);
	}
	
	//设置收件人
	public void setReceiver(string receiver)
	{
		mReceiver = receiver;
	}
	
	//设置用户名
	public void setUserDetailName(string userDetailName)
	{
		mUserDetailName = userDetailName;
	}
}

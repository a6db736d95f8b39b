/*
 * Edits the recipient address. Before start, a caller stores the current address and the user
 * detail address through the setters, and the input is prefilled with the address. ChangeAddr
 * sends a changed, non-empty value to the server and returns to the account info dialog from the
 * response callback.
 */
using System;
using System.Net;
using UnityEngine;

public class ChangeAddress : ScenesBase
{
	//===================通过inspect 面板赋值的成员变量===============
	public GameObject mGOInputObj;
	private string mAddress;
	private string mUserDetailAddress;
	
	public override void OnStart()
	{
		AudioMgr.configSceneButtonSound();
		NGUIUtil.setIptContent(mGOInputObj, mAddress);
	}
	
	//改变收件人地址
	public void ChangeAddr()
	{
		string str = NGUIUtil.getInputValue(mGOInputObj);
		// An empty input, or one equal to the stored user detail address, sends no request. If no
		// detail address was stored, any non-empty input is sent.
		if(str != null && str.Length>0 && !(str.Equals(mUserDetailAddress)) ){
			WeltelixAPI.User.changeUserDetailAddress(str, new RPC.Callback(null, delegate(string res, WebHeaderCollection headers) {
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
	
	//设置地址
	public void setAddress(string address)
	{
		mAddress = address;
	}
	
	//设置用户地址
	public void setUserDetailAddress(string userDetailAddress)
	{
		mUserDetailAddress = userDetailAddress;
	}
}

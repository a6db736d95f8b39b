/*
 * Sets a new password. ChangePassword sends input of at least six characters and parses the reply.
 * A code 0 shows a success toast and goes back to the account info dialog; any other parsed reply
 * shows a failure toast.
 */
using System.Collections.Generic;
using System.Net;
using UnityEngine;

public class ChangePwd : ScenesBase
{
	//===================通过inspect 面板赋值的成员变量===============
	public GameObject mGOPwdInputObj;
	
	public override void OnStart()
	{
		AudioMgr.configSceneButtonSound();
	}
	
	//修改密码
	public void ChangePassword()
	{
		UIInput obj = mGOPwdInputObj.GetComponent<UIInput>();
		string pwd = obj.text;
		// Null input or input shorter than six characters sends nothing and shows no message.
		if(pwd != null && pwd.Length>=6){
			WeltelixAPI.User.changePasswd(pwd,new RPC.Callback(null, delegate(string res, WebHeaderCollection headers) {
				// An empty or null response body gives neither toast and leaves the dialog open.
				if(res != null && res.Length > 0){
					GetPhoneNumResult result = (GetPhoneNumResult)JsonUtil.DeserializeObject<GetPhoneNumResult>(res);
					// GetValueOrDefault alone would read a missing code as 0, so HasValue is also
					// required for success.
					if(result!=null && result.code.GetValueOrDefault() == 0 && result.code.HasValue){
						ScenesBase.showToast("恭喜，密码设置成功", "xiaoxiong");
						doClose();
					}else{
						ScenesBase.showToast("密码修改失败，请重试", "xiaoxiong_2");
					}
				}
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
}

/*
 * Sends user feedback text. sendFeedback ignores an empty input and posts the text. Only when the
 * reply parses with code 0 does it swap this dialog for the system settings dialog and show a
 * thanks toast. Closing returns to the same settings dialog without sending anything.
 */
using System.Collections.Generic;
using System.Net;
using UnityEngine;

public class AdviceFeedback : ScenesBase
{
	//===================通过inspect 面板赋值的成员变量===============
	public GameObject mGOInputObj;
	
	public override void OnStart()
	{
		AudioMgr.configSceneButtonSound();
	}
	
	//发送反馈
	public void sendFeedback()
	{
		UIInput obj = mGOInputObj.GetComponent<UIInput>();
		string content = obj.text;
		if(content == null || content.Length<=0)
		{
			return ;	
		}
		WeltelixAPI.Message.feedback(content, null, new RPC.Callback(null, delegate(string res, WebHeaderCollection headers) {
			if(res != null && res.Length > 0){
				Result result = (Result)JsonUtil.DeserializeObject<Result>(res);
				// An empty body, a missing code or a nonzero code leaves the dialog open with no
				// message, so the user can send again.
				if(result!=null && result.code.GetValueOrDefault() == 0 && result.code.HasValue){
					ScenesBase.hideDialog();
					GameObject dialog = GameObject.Instantiate(Resources.Load("Prefab/NewUI/SystemSetting")) as GameObject;
					ScenesManager.switchDialogItem(dialog);
					showToast("谢谢您的反馈！", "xiaoxiong");
				}
			}
		}, null, null));
	}
	
	//执行关闭逻辑
	public void doClose()
	{
		hideDialog();
		GameObject dialog = GameObject.Instantiate(Resources.Load("Prefab/NewUI/SystemSetting")) as GameObject;
		ScenesManager.switchDialogItem(dialog);
	}
}

/*
 * Handles named messages sent to this object. The back key asks whether to quit, and a remote
 * notification is shown as an alert, either as its own content or as a system message fetched by
 * id.
 */
using JsonFx.Json;
using UnityEngine;

public class MessageReceiver : ScenesBase
{
	private void onKeyBack()
	{
		Debug.Log("onKeyBack");
		
		// Quitting happens only from the confirm callback, so dismissing the dialog leaves the
		// game running.
		AlertDialog2.show(
			"Little Bear-00", 
			"是否退出游戏!", 
			"okbutton", 
			delegate() {
				exit();
			},
			null
			);	
	}
	
	private void exit()
	{
		Debug.Log("exit");
		Application.Quit();
	}
	
	private void onReceiveLocalNotification(string msg)
	{
	}
	
	private void showAlertText(string text)
	{
		SimpleAlert2.Alert(text);
	}
	
	private void onReceiveRemoteNotification(string msg)
	{
		Message result = JsonUtil.DeserializeObject<Message>(msg);
		// Only message type 1 is handled. The user check is skipped when either the message's
		// userId or the current user is missing.
		if (null == result || !result.msgType.HasValue ||
			result.msgType.Value != 1)
		{
			return;
		}
		
		var user = UserManager.getUser();
		var currentUserId = user != null ? (long?)user.id : null;
		if (result.userId.HasValue && currentUserId.HasValue) {
			if (currentUserId.Value != result.userId.Value) {
				return;
			}
		}

		long? messageId = null;
		// A null or non-numeric extra leaves messageId null. The notification's own content is
		// then shown instead of fetching a message.
		try {
			if (result.extra != null)
				messageId = long.Parse(result.extra);
		} catch (System.Exception) {}
		
		if (!messageId.HasValue) {
			showAlertText(result.content);
		} else {
			Debug.Log("getUserNewSysMessage:" + messageId);
			// On failure the notification's own content is shown. A response that is not OK or has
			// no data shows nothing.
			WeltelixAPI.Message.getUserNewSysMessage(currentUserId, (long)messageId, true, new RPC.Callback(delegate(){
			}, delegate(string res, System.Net.WebHeaderCollection headers) {
				Debug.Log("getUserNewSysMessage:" + messageId + " " + res);
				
				GetMessageResult getMessageResult = JsonUtil.DeserializeObject<GetMessageResult>(res);
				if (getMessageResult == null || !getMessageResult.isOK || getMessageResult.data == null) {
					return;
				}
				
				showAlertText(getMessageResult.data.content);
			}, delegate(string message) {
				showAlertText(result.content);
			}, delegate() {
			}));
		}
	}
}

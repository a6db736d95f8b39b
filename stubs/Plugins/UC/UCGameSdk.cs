// Stand-in for the UC (九游) game SDK's Unity bridge UCGameSdk: signs in the device's account (setting "account" of the
// device settings file), opens its user centre, and takes payments, which it answers unpaid (no success callback comes).
// A sign-in is answered as the SDK's native side does, at the next frame on the main thread:
//   UnitySendMessage("StartPage", "onUCLoginSucc", sid)      (getSid() holds the same session id)
// A session id reads "uc-sid-<uid>": UC's server (the game server stand-in's validate/getUCID) reads the uid from it.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class UCGameSdk
{
	static bool mInited;
	static string mSid;

	public static void initSDK(bool debugMode, int logLevel, int cpId, int gameId, int serverId, string serverName, bool enablePayHistory, bool enableLogout)
	{
		mInited = true;
	}

	public static void login(bool enableGameAccount, string gameName)
	{
		Host.Post(delegate
		{
			string uid = account();
			if (!mInited || string.IsNullOrEmpty(uid))
			{
				Debug.Log("[UC] " + gameName + ": " + (mInited ? "no account to sign in" : "SDK not initialised"));
				return;
			}
			mSid = "uc-sid-" + uid;
			Debug.Log("[UC] " + gameName + ": signed in as " + uid);
			GameObject go = GameObject.Find("StartPage");
			if (go == null) Debug.LogWarning("UnitySendMessage: object StartPage not found");
			else go.SendMessage("onUCLoginSucc", mSid);
		});
	}

	public static string getSid()
	{
		return mSid;
	}

	public static void logout()
	{
		mSid = null;
	}

	// the SDK's exit: the session ends
	public static void exitSDK()
	{
		mSid = null;
	}

	public static void enterUserCenter()
	{
		Debug.Log("[UC] user centre of " + account());
	}

	public static void pay(bool allowContinuousPay, float amount, int serverId, string roleId, string roleName, string grade, string customInfo)
	{
		Debug.Log("[UC] pay " + amount + " for order " + customInfo + ": not paid");
	}

	static string account()
	{
		string path = Host.DeviceSettingsPath ?? Path.Combine(AppContext.BaseDirectory, "device.json");
		JsonElement uid;
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
			return doc.RootElement.TryGetProperty("account", out uid) ? uid.GetString() : null;
	}
}

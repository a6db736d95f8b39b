/*
 * Handles account sign-in against the server and keeps the session between runs. Device and app
 * facts are read from Platform.App and packed into request parameters, and login, login91,
 * loginWithToken and autoLogin send requests through WeltelixAPI.Validate with an RPC.Callback of
 * four delegates. A reply counts as a success only if it carries code 0, user data and a
 * JSESSIONID in Set-Cookie. findCookie extracts that value, and it is saved with a login type in
 * PlayerPrefs, which autoLogin later reads back. logout clears that stored state and the in-memory
 * user data, and needLogin reports whether an account and a non-empty UCGameSdk sid are present.
 */
using System;
using System.Net;
using System.Collections.Generic;

using UnityEngine;

class LoginControl {
	
	/// <summary>
	/// Callback types for the login methods. Every one is optional: each call site skips a null
	/// callback, and exceptions thrown by a callback are caught and logged with Debug.Log.
	/// </summary>
	public delegate void OnStart();
	public delegate void OnSuccess(LoginResult result, string token);
	/// <summary>
	/// code is the reply's code, or -1000 when no reply was parsed, the reply had no code, or the
	/// request failed; result is null unless a reply body was parsed.
	/// </summary>
	public delegate void OnFailure(int code, string msg, LoginResult result);
	
	public static string getAppPackageName() {
		return Platform.App.getAppPackageName();
	}
	
	public static string getAppVersionName() {
		return Platform.App.getAppVersionName();
	}
	
	public static string getAppVersionCode() {
		return Platform.App.getAppVersionCode();
	}

    public static string getAppChannel()
    {
        return Platform.App.getAppChannel();
    }

	public static string getLocation() {
		string location = SettingMgr.getString("setting_mgr.location", null);
		// An unset or empty setting yields the literal text "null,null,null", so this never
		// returns null.
		return (location == null || location.Length <= 0) ? "null,null,null" : location;
	}
	
	public static string getAppPublicKey() {
		return Platform.App.getAppPublicKey();
	}
	
	public static string getAppPlatform() {
		return Platform.App.getAppPlatform();
	}
	
	
	public static string getIMEI() {
		return Platform.App.getIMEI();
	}
	
	public static string getIMSI() {
		return Platform.App.getIMSI();
	}
	
	public static string getMAC() {
		return Platform.App.getMAC();
	}

	public static string getUUID() {
		return Platform.App.getUUID();
	}
	
	public static string getDeviceUserName() {
		return Platform.App.getDeviceUserName();
	}
	
	public static string getSysName() {
		return Platform.App.getSysName();
	}
	
	public static string getSysVersion() {
		return Platform.App.getSysVersion();
	}
	
	public static string getDeviceResolution() {
		return Platform.App.getDeviceResolution();
	}
	
	public static string getLocalizedModel() {
		return Platform.App.getLocalizedModel();
	}
	
	public static string getDeviceModel() {
		return Platform.App.getDeviceModel();
	}
	
	public static string getDeviceSysName() {
		return Platform.App.getDeviceSysName();
	}
	
	public static string getLoginIP() {
		// Returns the literal four-letter text "null", not a null reference.
		return "null";
	}

	public static string getDeviceId()
	{
		return Platform.App.getDeviceId();
	}


    public static string getDeviceAppToken()
    {
        return Platform.App.getDeviceAppToken();
    }

    public static bool getJailBroken()
    {
        return Platform.App.getJailBroken();
    }

    public static void clearWebViewCookie()
    {
        Platform.App.clearWebViewCookie();
    }

    public static void startMessageService()
    {
        Platform.App.startMessageService();
    }

    public static void stopMessageService()
    {
        Platform.App.stopMessageService();
    }

    /// <summary>
    /// PlayerPrefs keys for the session cookie and the login type that produced it; autoLogin needs
    /// both to be present.
    /// </summary>
    private const string COOKIE = "Cookie";
    private const string TYPE = "LoginType";

    public static string loadCookie()
    {
        // PlayerPrefs gives an empty string for a missing key, so callers test the length, not
        // just null.
        return PlayerPrefs.GetString(COOKIE);
    }

    public static void saveCookie(string cookie)
    {
        // A null cookie leaves any stored one untouched.
        if (cookie != null)
        {
            PlayerPrefs.SetString(COOKIE, cookie);
            PlayerPrefs.Save();
        }
    }

    public static void clearCookie()
    {
        PlayerPrefs.DeleteKey(COOKIE);
    }

    public static int loadType()
    {
        // -1 is returned when nothing is stored; autoLogin treats any negative value as no type.
        return PlayerPrefs.GetInt(TYPE, -1);
    }

    public static void saveType(int type)
    {
        PlayerPrefs.SetInt(TYPE, type);
        PlayerPrefs.Save();
    }

    public static void clearType()
    {
        PlayerPrefs.DeleteKey(TYPE);
    }

    /// <summary>
    /// Returns the JSESSIONID value from the first header whose name, trimmed and lower-cased, is
    /// set-cookie, or null if there is none.
    /// </summary>
    public static string findCookie(WebHeaderCollection header)
    {
        if (header == null)
        {
            return null;
        }

        string cookie = null;
        foreach (string k in header.AllKeys)
        {
            if ("set-cookie".Equals(k.Trim().ToLower()))
            {
                // Segments are not trimmed, so JSESSIONID= must start a segment to match; ToUpper
                // makes the name comparison ignore case.
                string[] kvs = header[k].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string kv in kvs)
                {
                    if (kv.ToUpper().StartsWith("JSESSIONID="))
                    {
                        // For "JSESSIONID=abc123" the split gives ["JSESSIONID", "abc123"] and
                        // abc123 is returned; "JSESSIONID=" leaves one piece, so the result stays
                        // null.
                        string[] ss = kv.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                        if (ss.Length >= 2)
                        {
                            cookie = ss[1];
                        }
                        break;
                    }
                }
                // Only the first Set-Cookie header is examined, whether or not it held a session
                // id.
                break;
            }
        }
        return cookie;
    }

    /// <summary>
    /// True while a login() request is in flight: raised by its start delegate and cleared by its
    /// other delegates. The other login methods neither read nor set it.
    /// </summary>
    static bool mLogining = false;

    /// <summary>
    /// Returns true when a request was sent, not when login succeeded; the outcome arrives later
    /// through the callbacks. Returns false without any request when no cookie or no non-negative
    /// type is stored, for example right after logout.
    /// </summary>
    public static bool autoLogin(OnStart onStart, OnSuccess onSuccess, OnFailure onFailure = null)
    {
        string cookie = loadCookie();
        if (cookie == null || cookie.Length <= 0)
        {
            return false;
        }

        int type = loadType();
        if (type < 0)
        {
            return false;
        }
        
        Statistic.Login.OnAutoLoginStart();

        // The RPC.Callback delegates are, in order: start, reply body with response headers,
        // failure message, and a fourth that is empty here.
        WeltelixAPI.Validate.loginWithToken(cookie, type,
        new RPC.Callback(
        delegate()
        {
            try
            {
                if (onStart == null)
                {
                    return;
                }
                onStart();
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        },
        delegate(string res, WebHeaderCollection headers)
        {
            LoginResult obj = null;
            try
            {
                // If parsing yields null, reading obj.code throws; the catch below logs it and the
                // failure branch runs with obj null, so the code is -1000.
                obj = JsonUtil.DeserializeObject<LoginResult>(res);
                string newCookie = findCookie(headers);
                // Success needs all of code 0, user data and a fresh session cookie; a code-0
                // reply without a JSESSIONID still takes the failure branch.
                if (obj.code == 0 && obj.data != null && newCookie != null && newCookie.Length > 0)
                {
                    // Replacing the stored cookie and type lets the next autoLogin resume this
                    // newest session.
                    saveCookie(newCookie);
                    saveType(type);
                    UserManager.setUser(obj.data);
                    PlayInfo pi = obj.data.playInfo;
                    UserManager.setPlayInfo(pi);
                    try
                    {
                        Statistic.Login.OnAutoLoginSuccess();
                        // With no success callback the handler returns here, so the message
                        // service is not started either.
                        if (onSuccess == null)
                        {
                            return;
                        }
                        if (SettingMgr.getMessagePushing())
                        {
                            startMessageService();
                        }
                        onSuccess(obj, newCookie);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e);
                    }
                    // Returning keeps a handled success, even one whose callback threw, out of the
                    // failure branch below.
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            try
            {
                Statistic.Login.OnAutoLoginFailed();
                if (onFailure == null)
                {
                    return;
                }
                // obj.code is nullable; a parsed reply without a code reports -1000 but still
                // passes the parsed result.
                int code = (obj != null && obj.code != null) ? (int)obj.code : (int)-1000;
                onFailure(code, obj != null ? obj.msg : null, obj);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        },
        delegate(string msg)
        {
            try
            {
                Statistic.Login.OnAutoLoginFailed();
                if (onFailure == null)
                {
                    return;
                }
                // A transport failure has no parsed reply, so the callback gets -1000, the failure
                // message and a null result.
                onFailure(-1000, msg, null);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        },
        delegate()
        {
        }));
        return true;
    }

	/// <summary>
	/// Follows the autoLogin flow with a caller-supplied cookie and no stored-state checks. It
	/// always returns true, saves the type only when one is given, and does not set play info.
	/// </summary>
	public static bool loginWithToken(string cookie, int? type, OnStart onStart, OnSuccess onSuccess, OnFailure onFailure = null)
	{
        Statistic.Login.OnAutoLoginStart();
        WeltelixAPI.Validate.loginWithToken(cookie, type,
		new RPC.Callback(
		delegate()
		{
			try
			{
				if (onStart == null) {
					return;
				}
				onStart();
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
		},
		delegate(string res, WebHeaderCollection headers)
		{
			LoginResult obj = null;
			try
			{
				obj = JsonUtil.DeserializeObject<LoginResult>(res);
				string newCookie = findCookie(headers);
				if (obj.code == 0 && obj.data != null && newCookie != null && newCookie.Length > 0)
				{
					saveCookie(newCookie);
                    // A null type keeps whatever type was stored before.
                    if (type != null)
                    {
                        saveType((int)type);
                    }
					UserManager.setUser(obj.data);
                    try
                    {
                        Statistic.Login.OnAutoLoginSuccess();
                        if (onSuccess == null)
                        {
                            return;
                        }
                        if (SettingMgr.getMessagePushing())
                        {
                            startMessageService();
                        }
                        onSuccess(obj, newCookie);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e);
                    }
                    return;
				}
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
			try
			{
                Statistic.Login.OnAutoLoginFailed();
				if (onFailure == null) {
					return;
				}
				int code = (obj != null && obj.code != null) ? (int)obj.code : (int)-1000;
				onFailure(code, obj != null ? obj.msg : null, obj);
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
		},
		delegate(string msg)
		{
			try
			{
                Statistic.Login.OnAutoLoginFailed();
				if (onFailure == null)
				{
					return;
				}
				onFailure(-1000, msg, null);
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
		},
		delegate()
		{
		}));
		return true;
	}

    /// <summary>
    /// Phone-and-password login. Returns true both when a request was sent and when one is already
    /// in flight, so true does not mean a new request started.
    /// </summary>
    public static bool login(string phone, string password, int type, OnStart onStart, OnSuccess onSuccess, OnFailure onFailure = null)
    {
        if (mLogining)
        {
            return true;
        }

        Statistic.Login.OnMobileLoginClicked();

        WeltelixAPI.Validate.doLogin(phone, password, type,
        new RPC.Callback(
        delegate()
        {
            try
            {
                // The busy flag is raised only when the request reports its start, not when login
                // is called.
                mLogining = true;
                          
                if (onStart == null)
                {
                    return;
                }
                onStart();
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        },
        delegate(string res, WebHeaderCollection headers)
        {
            try
            {
                LoginResult obj = null;
                try
                {
                    obj = JsonUtil.DeserializeObject<LoginResult>(res);
                    string newCookie = findCookie(headers);
                    if (obj.code == 0 && obj.data != null && newCookie != null && newCookie.Length > 0)
                    {
                        saveCookie(newCookie);
                        // Storing the phone type lets a later autoLogin replay this session
                        // through loginWithToken.
                        saveType(Constants.Binding.TYPE_PHONE);
                        UserManager.setUser(obj.data);
                        try
                        {
                            Statistic.Login.OnMobileLoginSuccess();
                            if (onSuccess == null)
                            {
                                return;
                            }
                            if (SettingMgr.getMessagePushing())
                            {
                                startMessageService();
                            }
                            onSuccess(obj, newCookie);
                        }
                        catch (Exception e)
                        {
                            Debug.Log(e);
                        }
                        return;
                    }
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
                try
                {
                    mLogining = false;
                    Statistic.Login.OnMobileLoginFailed();
                    if (onFailure == null)
                    {
                        return;
                    }
                    int code = (obj != null && obj.code != null) ? (int)obj.code : (int)-1000;
                    onFailure(code, obj != null ? obj.msg : null, obj);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }
            finally
            {
                // Clears the busy flag on every exit of the reply handler, including success and
                // the early returns for missing callbacks.
                mLogining = false;
            }
        },
        delegate(string msg)
        {
            try
            {
                mLogining = false;
                Statistic.Login.OnMobileLoginFailed();
                if (onFailure == null)
                {
                    return;
                }
                onFailure(-1000, msg, null);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            finally
            {
                mLogining = false;
            }
        },
        delegate()
        {
            // The fourth delegate also clears the busy flag.
            mLogining = false;
        }));
        return true;
    }

    /// <summary>
    /// Logs in with the fields of baseInfo and stores TYPE_91 on success; it neither reads nor sets
    /// the busy flag and always returns true.
    /// </summary>
    public static bool login91(LoginNew.BaseInfo91 baseInfo, OnStart onStart, OnSuccess onSuccess, OnFailure onFailure = null)
    {
        Statistic.Login.On91LoginClicked();
        WeltelixAPI.Validate.do91Login(baseInfo.uin, baseInfo.sessionId, baseInfo.nickName, baseInfo.checkSum,
        new RPC.Callback(
        delegate()
        {
            try
            {
                if (onStart == null)
                {
                    return;
                }
                onStart();
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        },
        delegate(string res, WebHeaderCollection headers)
        {
            LoginResult obj = null;
            try
            {
                obj = JsonUtil.DeserializeObject<LoginResult>(res);
                string newCookie = findCookie(headers);
                if (obj.code == 0 && obj.data != null && newCookie != null && newCookie.Length > 0)
                {
                    saveCookie(newCookie);

                    saveType(Constants.Binding.TYPE_91);
                    UserManager.setUser(obj.data);
                    try
                    {
                        Statistic.Login.On91LoginSuccess();
                        if (onSuccess == null)
                        {
                            return;
                        }
                        if (SettingMgr.getMessagePushing())
                        {
                            startMessageService();
                        }
                        onSuccess(obj, newCookie);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e);
                    }
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            try
            {
                Statistic.Login.On91LoginFailed();
                if (onFailure == null)
                {
                    return;
                }
                int code = (obj != null && obj.code != null) ? (int)obj.code : (int)-1000;
                onFailure(code, obj != null ? obj.msg : null, obj);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        },
        delegate(string msg)
        {
            try
            {
                Statistic.Login.OnMobileLoginFailed();
                if (onFailure == null)
                {
                    return;
                }
                onFailure(-1000, msg, null);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        },
        delegate()
        {
        }));
        return true;
    }

	/// <summary>
	/// Adds device, app and location fields as request parameters. Dictionary.Add throws on a key
	/// already present, so paramsDic must hold none of these names beforehand and cannot be filled
	/// twice.
	/// </summary>
	public static void addLoginParams(Dictionary<string, string> paramsDic)
	{
		paramsDic.Add("imsi", getIMSI());
		paramsDic.Add("mac", getMAC());
		string uuid = getUUID();
		// uuid and deviceAppToken are added only when non-empty; the other values are added as
		// returned, null or empty included.
		if (uuid != null && uuid.Length > 0)
		{
			paramsDic.Add("uuid", uuid);
		}
		paramsDic.Add("imei", getIMEI());
		paramsDic.Add("packageName", getAppPackageName());
		paramsDic.Add("version", getAppVersionName());
		paramsDic.Add("channel", getAppChannel());
		string location = getLocation();
		if (location != null)
		{
			// Only the location text is URL-encoded; with nothing stored it is "null,null,null".
			paramsDic.Add("location", HttpUtil.UrlEncode(location));
		}
		// Appending an empty string converts the numeric coordinates to text.
		paramsDic.Add("latitude", Platform.Geo.getLatitude() + "");
		paramsDic.Add("longitude", Platform.Geo.getLongitude() + "");
		paramsDic.Add("platform", getAppPlatform());
		paramsDic.Add("deviceUserName", getDeviceUserName());
		paramsDic.Add("deviceModel", getDeviceModel());
		paramsDic.Add("deviceResolution", getDeviceResolution());
		paramsDic.Add("localizedModel", getLocalizedModel());
		paramsDic.Add("deviceSysName", getDeviceSysName());
		paramsDic.Add("sysName", getSysName());
		paramsDic.Add("sysVersion", getSysVersion());
		paramsDic.Add("publicKey", getAppPublicKey());
		paramsDic.Add("loginIP", getLoginIP());
        string deviceAppToken = getDeviceAppToken();
        if (deviceAppToken != null && deviceAppToken.Length > 0)
        {
            paramsDic.Add("deviceAppToken", deviceAppToken);
        }
	}

	/// <summary>
	/// Drops in-memory user state by clearing the user level and setting each UserManager record
	/// here to null; the stored cookie and type stay, and logout removes them separately.
	/// </summary>
	public static void clearCoreData() {
        LevelManager.clearUserLevel();

        UserManager.setUser(null);
        UserManager.setAccount(null);
        UserManager.setUnlocked(null);
        UserManager.setUserDetail(null);
		UserManager.setSinaBinding(null);
		UserManager.setQQBinding(null);
	}
	
	/// <summary>
	/// Clears persisted session data, then the web view cookie, then in-memory state, and finally
	/// logs out of and exits UCGameSdk; always returns true. Afterwards autoLogin returns false
	/// because no cookie remains.
	/// </summary>
	public static bool logout() {
        Debug.Log("logout");

        clearCookie();
        Debug.Log("clearCookie");

        clearType();
        Debug.Log("clearType");

        clearWebViewCookie();
        Debug.Log("clearWebViewCookie");

		clearCoreData();
        Debug.Log("clearCoreData");

        UCGameSdk.logout();
        UCGameSdk.exitSDK();

		return true;
	}

    public static bool needLogin()
    {
        // True when there is no account, or the UCGameSdk sid is null or empty; a false result
        // requires both.
        return UserManager.getAccount() == null || UCGameSdk.getSid() == null || !(UCGameSdk.getSid().Length > 0);
    }
}

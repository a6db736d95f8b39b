/*
 * Shared settings live here: build flags, the 640x960 reference layout, dialog geometry, cache and
 * resource folders, server addresses, and nested integer codes that must match the server.
 * setupConstants takes the login result's constants block, sets the PK push limits in FightStatus
 * first, and then hands each part to its manager. Binding builds the account-binding URL from
 * SERVER_URL and device details read from LoginControl. Code fields with no initializer are 0,
 * such as Binding.CREATE, LevelType.SILVER and FightStatus.BEGIN.
 */
using UnityEngine;

public class Constants
{
	public const string VERSION = "1.03";
	public const bool DEVELOPMENT = true;
	public const bool ShowSinaBinding = false;
	public const PLATFORM platform = PLATFORM.uc;
	
	public const float defaultWidth = 640f;
	public const float defaultHeight = 960f;
	
	public const float DialogMarginHorizontal = 0f;
	public const float DialogMarginVertical = 320f;
	public const float DialogHeight = 320f;
				
	public static string CACHE_PATH = "/weltelix/wwj/";
	public static string CACHE_IMG = "img/";
	public static string CACHE_MODEL = "model/";

	public static string SERVER_URL = "http://www.clawgame-server.example/";
	/// <summary>
	/// This is built once from SERVER_URL when the type initializes, so changing SERVER_URL later
	/// does not change it.
	/// </summary>
	public static string RPC_URL = SERVER_URL + "api/";
	
	
	public const string TEXTURE_DIR =  "Textures/";
	public const string PREFAB_DIR =  "Prefab/";
	public const string CATCHER_TEXTURE_DIR =  "Catcher/";
	public const string UI_TEXTURE_DIR =  "UI/";
	
	//定位更新：首次延迟和周期(秒)
	public const float LOCATION_REPEAT_INTERVAL = 300f;
	/// <summary>
	/// The comment above gives these in seconds: 300 s is a 5-minute first delay and 1800 s is a
	/// 30-minute period.
	/// </summary>
	public const float LOCATION_REPEAT_CYCLE = 1800f;
	
	/// <summary>
	/// setupFightStatusCons accepts a null block, but the next lines read fields of cons directly,
	/// so a null argument throws there. Calls with no argument, such as updateSysConfig or
	/// updateTopAll, take nothing from cons.
	/// </summary>
	public static void setupConstants(LoginResult.ConstantsArgs cons)
	{
		//俘虏信状态
		FightStatus.setupFightStatusCons(cons);
		
		//静默回放
		SilverBackManager.setupSilverBack(cons);
		
		//游戏关卡设置
		LevelManager.SetLevelList(cons.levelList);

		//用户关卡信息
		LevelManager.SetUserLevelList(cons.userLevelList);
		
		//个人账号信息
		UserManager.setAccount(cons.accountInfo);
		
		ConfigMgr.setAppstoreUrl(cons.appStoreUrl.value);
		
		//用户绑定信息
		UserManager.updateBinding(cons.binding);

		GuideManager.guides = cons.guide;
		
		//俘虏信
        UserManager.updateUserPKInfo();
		
		//PK夹娃娃配置
        PKManager.updatePKCatcher();
		
		//系统配置
		PKManager.updateSysConfig();
		
		//排行榜
		TopManager.updateTopAll();
		
		//奖品信息
		AwardManager.updateAwardCycle();

        AwardManager.updateUserToyMap();
		
		AwardManager.updateShowOffList();

		//通用物品列表
		StoreManager.updateGoodList(null);
		
		//用户等级配置
		UserManager.updateLevelGrow();


		//登录奖励
		UserManager.setLoginAwards(cons.loginAwards);
				
		Debug.Log("userLoginStatistics:" + cons.userLoginStatistics);
		
		CapsulesManager.setCapsules(cons.capsules);
		
		UserManager.setUserLoginStatistics(cons.userLoginStatistics);
		
	}
	
	public class Binding
	{
		/// <summary>
		/// With no initializer CREATE is 0 and BIND is 1; these are the two values sent as the
		/// create parameter.
		/// </summary>
		public static int CREATE;
		public static string BINDING_ADDRESS = "bind/bind.jsp";
		public static int TYPE_WEIBO = 10;
		public static int TYPE_OPEN_QQ = 11;
		public static int TYPE_PHONE = 12;
		public static int TYPE_91 = 13;
		public static int TYPE_MAC = 14;
		public static int TPYE_UC = 15;
		public static int TYPE_MI = 16;
		public static int BIND = 1;
		
		/// <summary>
		/// user_id is left out when userId is -1, and location is left out when LoginControl
		/// returns none; when sent, it is URL-encoded. For example, type 12, userId -1 and create
		/// true give
		/// BINDING_ADDRESS?type=12&amp;version=…&amp;deviceId=…&amp;platform=…&amp;channel=…&amp;create=0.
		/// </summary>
		public static string getBindingUrl(int type, long userId, string version, bool create = true)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			
			builder.Append(Constants.SERVER_URL)
				   .Append(BINDING_ADDRESS)
				   .Append("?type=")
				   .Append(type);
		
			if(userId != -1)
			builder.Append("&user_id=")
				   .Append(userId);
			
			builder.Append("&version=").Append(LoginControl.getAppVersionName());
			builder.Append("&deviceId=").Append(LoginControl.getDeviceId());
			builder.Append("&platform=").Append(LoginControl.getAppPlatform());
			builder.Append("&channel=").Append(LoginControl.getAppChannel());
			if(LoginControl.getLocation() != null){
				builder.Append("&location=").Append(HttpUtil.UrlEncode(LoginControl.getLocation()));
			}
			builder.Append("&create=").Append(create ? CREATE : BIND);
			return builder.ToString();
		}
	}
	
	
	//关卡类型, 必须和服务端一致
	public class LevelType
	{
		public static int SILVER;
		public static int GOLD = 1;
		public static int REWARD0 = 2;
		
		/// <summary>
		/// SILVER is 0, so only 0 and 1 pass; REWARD0 (2) and every other value fail.
		/// </summary>
		public static bool isValid(int type){
			return type == SILVER || type == GOLD;
		}
	}
	
	//关卡状态, 必须和服务端一致
	public class LevelStatus{
		public static int OFF;
		public static int ON = 1;
	}
	
	//用户关卡状态, 必须和服务端一致
	public class UserLevelStatus
	{
		public static int BEGIN;
		public static int FINISHED = 1;
	}
	
	//玩物状态, 必须和服务端一致
	public class ToyStatus{
		public static int OPEN;
		public static int CLOSED = 1;
		
	}
	
	//守护信状态
	public class FightStatus
	{
		/// <summary>
		/// PKItemMainUI also matches these two codes against FightInfo.round, not only against
		/// status.
		/// </summary>
		public const int INIT = -4;
		public const int INVITE = -3;
		public static int BEGIN;
		
		/// <summary>
		/// This is compared with millisecond differences, so 1200000 is 20 minutes between pushes.
		/// MinPush is the push count at which swipe-to-delete opens up. Login may replace both
		/// values.
		/// </summary>
		public static int MIN_PUSH_TIME = 1200000;
        public static int MinPush = 5;
        public static int DELETED = -2;
        public static int REMOVED = -1;
        public static int END = 1;
		
		
		public static void setupFightStatusCons(LoginResult.ConstantsArgs cons)
		{
			// The defaults 5 and 1200000 are replaced only when the block exists and both values
			// are positive. The interval is turned into text and parsed as an int, so a value out
			// of int range or not a whole number throws.
			if(cons != null && cons.minPush > 0 && cons.pushMinInterval > 0){
				MinPush = cons.minPush;
				MIN_PUSH_TIME = int.Parse(cons.pushMinInterval + string.Empty);
			}
		}
		
		/// <summary>
		/// BEGIN is 0 and END is 1; every other code here is negative and returns false.
		/// </summary>
		public static bool isActive(int status)
		{
			return status == BEGIN || status == END;
		}
	}
	
	//静默回放
	public class SilverBack
	{
		public const int SilverBackTypeTime = 0;
		public const int SilverBackTypeInterval = 1;
	}
	
	 //通知类型
    public static class NotificationType
    {
        public const int USER_NOTIFICATION = 0;
        public const int SYS_NOTIFICATION = 1;

        public const int GIFT_NOTIFICATION = 100;
    }
}

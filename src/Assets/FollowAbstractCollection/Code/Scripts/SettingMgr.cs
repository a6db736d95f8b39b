/*
 * Persists player settings in PlayerPrefs under fixed keys and calls Save on every set. Booleans
 * are stored as ints (1 or 0), and a missing key returns the caller's default. Guide flags are
 * prefixed with "guide." and consumed on first read, so guide passes its text to the callback only
 * the first time a given key is asked for.
 */
using UnityEngine;

public static class SettingMgr {

	public static class Keys {

		#region Generic keys

		public const string BACKGROUND_MUSIC = "setting_mgr.background_music";

		public const string SOUND_EFFECT = "setting_mgr.sound_effect";

		public const string MESSAGE_PUSHING = "setting_mgr.message_pushing";

		public const string LOCATION = "setting_mgr.location";
		
		public const string NEW_SYS_MESSAGE = "setting_mgr.new_sys_message";

		#endregion

		#region Guide keys

		public static class Guide {

			public const string MAIN_PAGE = "main_page";
			public const string CHOOSE_SILVER = "choose_silver";
			public const string CATCHER_SILVER = "catcher_silver";
			public const string CHOOSE_GOLD = "choose_gold";
			public const string CATCHER_GOLD = "catcher_gold";
			public const string CHOOSE_PK = "choose_pk";
			public const string CATCHER_PK = "catcher_pk";
			public const string MY_LEVEL = "my_level";
			public const string MY_TOY = "my_toy";
			public const string CATCHER_HINT_HAND = "catcher_hint_hand";
			public const string VIP_DIALOG_DAY_1 = "vip_dialog_day_1";
			public const string VIP_DIALOG_DAY_2 = "vip_dialog_day_2";
			public const string VIP_DIALOG_DAY_3 = "vip_dialog_day_3";
			public const string VIP_DIALOG_MOON_1 = "vip_dialog_moon_1";
			public const string VIP_DIALOG_MOON_2 = "vip_dialog_moon_2";
			public const string VIP_DIALOG_MOON_3 = "vip_dialog_moon_3";

		}

		#endregion

	}


	#region Generic Interfaces

	public static bool getBoolean (string key, bool defaultVal) {
		if (!PlayerPrefs.HasKey(key)) {
			return defaultVal;
		} else {
			// Any nonzero stored int reads as true, not only the 1 that setBoolean writes.
			return PlayerPrefs.GetInt(key) != 0;
		}
	}

	public static void setBoolean (string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static string getString(string key, string defaultVal) {
		if (!PlayerPrefs.HasKey(key)) {
			return defaultVal;
		} else {
			return PlayerPrefs.GetString(key);
		}
	}

	public static void setString(string key, string value) {
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// This is a one-shot read: the message is deleted and saved right after reading, so a second
	/// call returns null until something stores a new one.
	/// </summary>
	public static string readNewSysMessage() {
		if (!PlayerPrefs.HasKey(Keys.NEW_SYS_MESSAGE)) {
			return null;
		}
		string value = PlayerPrefs.GetString(Keys.NEW_SYS_MESSAGE);
		PlayerPrefs.DeleteKey (Keys.NEW_SYS_MESSAGE);
		PlayerPrefs.Save ();
		return value;
	}

	#endregion

	#region Specified Interfaces

	public static bool getBackgroundMusic () {
		return getBoolean (Keys.BACKGROUND_MUSIC, true);
	}

	public static void setBackgroundMusic (bool value) {
		setBoolean (Keys.BACKGROUND_MUSIC, value);
	}

	public static bool getSoundEffect () {
		return getBoolean (Keys.SOUND_EFFECT, true);
	}

	public static void setSoundEffect (bool value) {
		setBoolean (Keys.SOUND_EFFECT, value);
	}

	/// <summary>
	/// 默认为true的
	/// </summary>
	/// <returns><c>true</c>, if message pushing was gotten, <c>false</c> otherwise.</returns>
	public static bool getMessagePushing () {
		return getBoolean (Keys.MESSAGE_PUSHING, true);
	}

	public static void setMessagePushing (bool value) {
		setBoolean (Keys.MESSAGE_PUSHING, value);
		// The flag is saved first, and then the message service is started or stopped to match it.
		if (value)
			LoginControl.startMessageService ();
		else
			LoginControl.stopMessageService ();
	}

	#endregion

	#region Game-guideline related functions

	public static bool isGuideFirstEnter (string key) {
		// The prefix keeps guide flags apart from the generic setting keys; for example, "my_toy"
		// is stored as "guide.my_toy".
		key = "guide." + key;

		// The default is true, so a guide never seen before reports a first entry and is flipped
		// to false at once; later calls return false, which means each call consumes the flag.
		bool e = getBoolean(key, true);

		if (e) {
			setBoolean (key, false);
		}

		return e;
	}

	/// <summary>
	/// Keys without a case here, such as CATCHER_HINT_HAND and the VIP_DIALOG keys, get an empty
	/// string.
	/// </summary>
	public static string getGuideText (string key) {
		switch (key) {
		case Keys.Guide.MAIN_PAGE:
			return "恭喜哟，PK功能已解锁！\n现在可以和朋友PK，夹他们的娃娃，归我所有！～";
		case Keys.Guide.CHOOSE_SILVER:
			return "每次1个银币，集满所有娃娃，就能升级并领取金币奖励哦～";
		case Keys.Guide.CATCHER_SILVER:
			return "集满所有娃娃，就能升级并领取金币奖励哦～";
		case Keys.Guide.CHOOSE_GOLD:
			return "每次1个金币，夹到所有娃娃就能直接兑换真实奖品哦～";
		case Keys.Guide.CATCHER_GOLD:
			return "夹满所有娃娃，就能够直接兑换真实奖品哦～";
		case Keys.Guide.CHOOSE_PK:
			return "邀请一个好友来PK，对方同意后，会先夹你哦～";
		case Keys.Guide.CATCHER_PK:
			return "夹到对方的娃娃，即可归我所有。每次只有60秒，要抓紧哦～";
		case Keys.Guide.MY_LEVEL:
			return "点击关卡图片，即可看到该关已经夹到的娃娃";
		case Keys.Guide.MY_TOY:
			return "集满所有娃娃，就能升级并领取金币奖励哦～";
		default:
			return string.Empty;
		}
	}

	public static void guide (string key, OnGuide onGuide) {
		// The flag is consumed before the null check, so a call with a null callback still marks
		// the guide as seen.
		if (!isGuideFirstEnter(key))
			return;
		if (onGuide == null)
			return;
		onGuide (getGuideText (key));
	}

	public delegate void OnGuide(string guide);

	#endregion

}

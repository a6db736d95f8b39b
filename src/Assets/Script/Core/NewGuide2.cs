/*
 * Records which newcomer-guide steps have been seen. Each screen-and-step pair gets one
 * PlayerPrefs integer, keyed by the Keys and Field strings joined with an underscore. Guide
 * components call shouldShow before revealing a step and hadShown once the player completes it.
 */
using UnityEngine;

public class NewGuide2
{
	
	public class Keys
	{
		public const string StartPage = "StartPage";
		public const string AwardCenter = "AwardCenter";
		public const string AwardExchange = "AwardExchange";
		public const string AwardMapToy = "AwardMapToy";
		public const string GameStore = "GameStore";
		public const string MainPage = "MainPage";
		public const string CatcherLevelGold = "CatcherLevelGold";
		public const string CatcherPK = "CatcherPK";
		public const string WeiXin = "WeiXin";
	}
	
	public class Field
	{
		public const string StartPage1 = "StartPage1";
		public const string StartPage2 = "StartPage2";
		public const string AwardCenter1 = "AwardCenter1";
		public const string AwardCenter2 = "AwardCenter2";
		public const string AwardExchange1 = "AwardExchange1";
		public const string AwardExchange2 = "AwardExchange2";
		public const string AwardExchange3 = "AwardExchange3";
		public const string AwardExchange4 = "AwardExchange4";
		public const string AwardMapToy1 = "AwardMapToy1";
		public const string AwardMapToy2 = "AwardMapToy2";
		public const string GameStore1 = "GameStore1";
		public const string MainPage1 = "MainPage1";
		public const string MainPage2 = "MainPage2";
		public const string MainPage3 = "MainPage3";
		public const string MainPage4 = "MainPage4";
		public const string MainPage5 = "MainPage5";
		public const string MainPage6 = "MainPage6";
		public const string MainPage7 = "MainPage7";
		public const string MainPage8 = "MainPage8";
		public const string CatcherLevelGold1 = "CatcherLevelGold1";
		public const string CatcherLevelGold2 = "CatcherLevelGold2";
		public const string CatcherLevelGold3 = "CatcherLevelGold3";
		public const string CatcherLevelGold4 = "CatcherLevelGold4";
		public const string CatcherPK1 = "CatcherPK1";
		public const string WeiXin1 = "WeiXin1";
	}
	
	/// <summary>
	/// Returns true only while UserManager reports the guide active and the step's flag is unset.
	/// For example, MainPage with MainPage3 reads MainPage_MainPage3, which defaults to 0 when
	/// never written, so an unseen step returns true.
	/// </summary>
	public static bool shouldShow(string key, string field)
	{
		if (UserManager.isNewGuide ())
		{
			string _key_field = key + "_" + field;
			int value = PlayerPrefs.GetInt (_key_field, 0);
			return value == 0;
		}
		return false;
	}
	
	/// <summary>
	/// Stores 1 under the same joined key and saves at once so the mark persists; unlike
	/// shouldShow, it does not check whether the guide is active.
	/// </summary>
	public static void hadShown(string key, string field)
	{
		string _key_field = key + "_" + field;
		PlayerPrefs.SetInt (_key_field, 1);
		PlayerPrefs.Save ();
	}
}

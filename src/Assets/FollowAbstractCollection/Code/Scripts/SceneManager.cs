/*
 * Holds the scene-name constants and wraps Application.LoadLevel, remembering one "from" scene so
 * that BackScene can return to it.
 */
using UnityEngine;

public class SceneManager
{
	public static class Scenes{

		// 主界面
		public const string SCENES_MAIN = "ScenesMain";

		// 加载界面
		public const string LOADING_SCENE = "LoadingScene";

		// 白银关
		public const string CATCHER_LEVEL_SILVER = "CatcherLevel";
		
		// 黄金关
		public const string CATCHER_LEVEL_GOLD = "CatcherLevelGold";

		// PK关
		public const string CATCHER_PK = "CatcherPK";

		// 大奖关
		public const string BIG_REWARD_LEVEL = "BigRewardLevel";

		// 测试页面
		public const string TEST = "Test";
	}

	/// <summary>
	/// Only the two-argument GoToScene sets this, and nothing clears it, so BackScene reloads the
	/// same scene on every call; while it is null, BackScene does nothing.
	/// </summary>
	public static string backSence = null;

	public static void GoToScene(string scene){
		Application.LoadLevel(scene);
	}

	public static void GoToScene(string from, string to){
		backSence = from;
		Application.LoadLevel(to);
	}

	public static void BackScene(){
		if(backSence != null){
			Application.LoadLevel(backSence);
		}
	}

	public static bool IsCatcherScence(string scene){
		// Equals is called on the constants, so a null scene yields false instead of throwing.
		return Scenes.CATCHER_LEVEL_SILVER.Equals(scene) || Scenes.CATCHER_LEVEL_GOLD.Equals(scene) || Scenes.CATCHER_PK.Equals(scene) || Scenes.BIG_REWARD_LEVEL.Equals(scene);
	}
}

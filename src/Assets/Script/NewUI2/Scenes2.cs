/*
 * Holds the prefab paths for screens, dialogs and guide overlays, passed to calls such as
 * ScenesManager2.showPanel, plus a shared static ReturnPage.
 */
using System;
using UnityEngine;

public class Scenes2
{
	/// <summary>
	/// Static and shared across screens; starts null.
	/// </summary>
	public static String ReturnPage = null;

	/// <summary>
	/// HomePage and StartPage hold the same path, so either name opens the same prefab.
	/// </summary>
	public const string HomePage = "Prefab/NewUI2/StartPage";
	public const string StartPage = "Prefab/NewUI2/StartPage";
	public const string MainPage = "Prefab/NewUI2/MainPage";
	
	public const string AwardCenter = "Prefab/NewUI2/AwardCenter";
	public const string AwardExchange = "Prefab/NewUI2/AwardExchange";
	public const string AwardMySelf = "Prefab/NewUI2/AwardMySelf";
	public const string AwardToyMap = "Prefab/NewUI2/AwardToyMap";
	public const string AwardTop = "Prefab/NewUI2/AwardTop";
	
	public const string GameStore = "Prefab/NewUI2/GameStore";
	public const string Setup = "Prefab/NewUI2/Setup2";
	
	public const string PKScene = "Prefab/NewUI2/PK2";
	
	public const string InputDialog = "Prefab/NewUI2/InputDialog2";
	public const string AlertDialog = "Prefab/NewUI2/AlertDialog2";
	public const string AlertDialogFirework = "Prefab/NewUI2/AlertDialogFirework";
	
	public const string ChoosePKDialog = "Prefab/NewUI2/ChoosePKDialog2";
	
	public const string SimpleAlert = "Prefab/NewUI2/SimpleAlert2";
	
	public const string Loading = "Prefab/NewUI2/Loading2";
	
	public const string GameStoreSelectDialog = "Prefab/NewUI2/GameStoreSelectDialog";
	public const string AssetLoading = "Prefab/NewUI2/AssetLoading2";
	public const string AppStoreAlert = "Prefab/NewUI2/AppstoreAlert";
	
	/// <summary>
	/// Guide prefabs live in their own folder, separate from the other screens.
	/// </summary>
	public const string GuideStartPage = "Prefab/NewGuide2/StartPageGuide2";
	public const string GuideMainPage = "Prefab/NewGuide2/MainPageGuide2";

}

/*
 * Static hub for the UI scene. It keeps the panel and button objects handed in by
 * setupInitComponents, a most-recent-first list of ContentItem page entries, a list of top-button
 * handlers, and a cached list of ScenesBase components that is rebuilt only when flagged. Page and
 * dialog switches are passed to scenesMain, so that must be assigned before switchContentItem,
 * switchDialogItem or hideDialogItem run. home picks the start page: a one-shot showItem override,
 * else MainChoose when an account exists, else Login. freeMem destroys the panels and frees
 * memory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScenesManager
{
	
	/// <summary>
	/// One page entry: its name (one of the ContentItems paths), its GameObject, the ScenesBase
	/// scripts found on it, and a flag marking it for destruction.
	/// </summary>
	public class ContentItem
	{
		private string mContentItemName;
		private GameObject mGOContentItem;
		private List<ScenesBase> mContentItemScripts = new List<ScenesBase>();
		private bool mNeedDestory = false;
		
		public string name
		{
			get{return mContentItemName;}
			set{mContentItemName = value;}	
		}
		
		public GameObject content
		{
			get{return mGOContentItem;}
			set{mGOContentItem = value;}	
		}
		
		public List<ScenesBase> scripts
		{
			get{return mContentItemScripts;}
			set{mContentItemScripts = value;}	
		}
		
		public bool needDestory
		{
			get{return mNeedDestory;}
			set{mNeedDestory = value;}	
		}
		
		/// <summary>
		/// Returns null for a null or empty name; otherwise a new item with that name, no content
		/// and an empty script list.
		/// </summary>
		public static ContentItem getItem(string itemName)
		{
			if(itemName == null || itemName.Length <= 0)
			{
				return null;
			}
			ContentItem item  = new ContentItem();
			item.name = itemName;
			item.scripts.Clear();
			return item;
		}
	}
	
	public enum AnimationDirection
	{
		NONE, LEFT, RIGHT
	}
	

	public static class ContentItems
	{
		public const string MainChoose = "Prefab/NewUI/MainChoose";
		public const string GoldMachineChoose = "Prefab/NewUI/GoldMachineChoose";
		public const string SilverMachineChoose = "Prefab/NewUI/SilverMachineChoose";
		public const string MyToyAndAward = "Prefab/NewUI/MyToyAndAward";
		public const string MyToyStorage = "Prefab/NewUI/MyToyStorage";
		public const string StoreGold = "Prefab/NewUI/Pay";
		public const string PKList = "Prefab/NewUI/PKList";
		public const string NewPKList = "Prefab/NewUI/NewPKList";
		public const string NewTop = "Prefab/NewUI/NewTop";
		public const string FindPK = "Prefab/NewUI/FindPK";
		public const string AccountInfo = "Prefab/NewUI/AccountInfo";
		public const string Login = "Prefab/NewUI/Login";
		public const string SystemSetting = "Prefab/NewUI/SystemSetting";
		public const string PhoneLogin = "Prefab/NewUI/PhoneLogin";
		public const string Confirm = "Prefab/NewUI/Confirm";
		public const string Help = "Prefab/NewUI/Help";
		public const string MachineInfo = "Prefab/NewUI/MachineInfo";
		public const string AlertText = "Prefab/NewUI/AlertText";
		
		public const string NewStyleLevelList = "Prefab/NewUI/NewStyleLevelList";
		
		public const string ShowToyModel = "Prefab/NewUI/ShowToyModel";
		public const string ShowToyModelBigReward = "Prefab/NewUI/ShowToyModelBigReward";
		
		public const string NewStyleRewardItem = "Prefab/NewUI/NewStyleRewardItem";
		public const string AlertDialog = "Prefab/NewUI/AlertDialog";
		
		public const string BigRewardMachineItem = "Prefab/NewUI/BigRewardMachineItem";
		
		public const string BigRewardMachineList = "Prefab/NewUI/BigRewardMachineList";
		
		public const string BigRewardMachineDetail = "Prefab/NewUI/BigRewardMachineDetail";
		
		public const string ShowRewardList = "Prefab/NewUI/ShowRewardList";
		
		public const string PrizeInfoItem = "Prefab/NewUI/PrizeInfoItem";
		
		public const string PrizeInfoList = "Prefab/NewUI/PrizeInfoList";
		
		public const string Login91 = "Prefab/NewUI/Login91";
		
	}
	
	/// <summary>
	/// One-shot start-page override read by home.
	/// </summary>
	public static string showItem = null;
	
	public static string home
	{
		get
		{
			// For example, with showItem = PKList the first read of home returns PKList and resets
			// showItem to null, so the next read falls through to the account check.
			if(showItem != null && showItem.Length > 0)
			{
				var showItemBak = showItem;
				showItem = null;
				return showItemBak;
			}
			if(UserManager.getAccount() != null)
			{
				return ContentItems.MainChoose;
			}
			return ContentItems.Login;
		}
	}
	
	/// <summary>
	/// These are filled by setupInitComponents. The dialog and toast panels are also tested for
	/// being active to choose how dialogs and toasts are shown.
	/// </summary>
	private static ScenesMain mScenesMain;
	private static GameObject mGOPanelTop;
	private static GameObject mGOPanelContent;
	private static GameObject mGOPanelDialog;
	private static GameObject mGOPanelToast;
	private static GameObject mGOBtnHelp;
	private static GameObject mGOBtnHome;
	private static GameObject mGOBtnMyToy;
	private static GameObject mGOBtnSetup;
	
	public static ScenesMain scenesMain
	{
		get{return mScenesMain;}
		set{mScenesMain = value;}
	}
	
	public static GameObject btnMyToy
	{
		get{return mGOBtnMyToy;}
	}
	
	/// <summary>
	/// Cache filled by rebuildScripts, with content-page scripts first and dialog-panel scripts
	/// after them.
	/// </summary>
	private static List<ScenesBase> mScenesBaseList = new List<ScenesBase>();
	
	public static List<ScenesBase> scripts
	{
		get{return mScenesBaseList;}
		set{mScenesBaseList = value;}
	}
	
	private static List<ContentItem> mContentItems = new List<ContentItem>();
	
	public static List<ContentItem> contentItems
	{
		get{return mContentItems;}
		set{mContentItems = value;}	
	}
	
	/// <summary>
	/// Moves the item to index 0 so each item appears at most once. For example, pushing C onto
	/// [A,B,C] gives [C,A,B], while pushing A leaves the list unchanged.
	/// </summary>
	public static ContentItem pushContentItem(ContentItem item)
	{
		if(item == null)
		{
			return null;
		}
		// ContentItem does not override ==, so this compares references.
		if(contentItems.Count > 0 && contentItems[0] != null && contentItems[0] == item)
		{
			return item;
		}
		if(contentItems.Contains(item))
		{
			contentItems.Remove(item);
		}
		contentItems.Insert(0, item);
		return item;
	}
	
	/// <summary>
	/// Removes and returns the front item, or returns null when the list is empty.
	/// </summary>
	public static ContentItem popContentItem()
	{
		if(contentItems != null && contentItems.Count > 0)
		{
			ContentItem item = contentItems[0];
			contentItems.Remove(item);
			return item;
		}
		return null;
	}
	
	public static ContentItem getTopContentItem()
	{
		if(contentItems == null || contentItems.Count <= 0)
		{
			return null;
		}
		return contentItems[0];
	}
	
	private static ContentItem mDialogItem = null;
	
	public static ContentItem dialogItem
	{
		get{return mDialogItem;}
		set{mDialogItem = value;}
	}
	
	/// <summary>
	/// Base handler whose four hooks are empty virtual methods, for subclasses to override per top
	/// button.
	/// </summary>
	public class SetupTopBtn
	{
		public virtual void setupHome()
		{
		}
		
		public virtual void setupHelp()
		{	
		}
		
		public virtual void setupMyToy()
		{
		}
		
		public virtual void setupSetup()
		{
		}
	}
	
	private static List<SetupTopBtn> mTopSetups = new List<SetupTopBtn>();
	
	public static List<SetupTopBtn> topSetups
	{
		get{return mTopSetups;}
		set{mTopSetups=value;}
	}
	
	/// <summary>
	/// New handlers go to the front, so the most recently added comes first. removeSetup drops only
	/// the first matching entry.
	/// </summary>
	public static void addTopSetup(SetupTopBtn setup)
	{
		topSetups.Insert(0, setup);
	}
	public static void removeSetup(SetupTopBtn setup){
		topSetups.Remove(setup);
	}
	
	/// <summary>
	/// Starts true so the first rebuildScripts call fills the cache.
	/// </summary>
	private static bool mRebuildMark = true;
	
	public static void needRebuildScripts()
	{
		mRebuildMark = true;
	}
	
	/// <summary>
	/// Only stores references. It must run before the toast, dialog and freeMem methods, which
	/// otherwise see null panels.
	/// </summary>
	public static void setupInitComponents(GameObject panelTop, GameObject panelContent, GameObject panelDialog, 
	                                       GameObject btnHelp, GameObject btnHome, GameObject btnMyToy, GameObject btnSetup,
	                                       GameObject toast )
	{	
		mGOPanelTop = panelTop;
		mGOPanelContent = panelContent;
		mGOPanelDialog = panelDialog;
		
		mGOBtnHelp = btnHelp;
		mGOBtnHome = btnHome;
		mGOBtnMyToy = btnMyToy;
		mGOBtnSetup = btnSetup;
		
		mGOPanelToast = toast;
		
	}
	
	/// <summary>
	/// Does nothing unless flagged, even if a different item is passed. When flagged, it refills
	/// scripts from the item's content and then the dialog panel, and clears the flag until
	/// needRebuildScripts is called.
	/// </summary>
	public static void rebuildScripts(ContentItem item)
	{
		if(mRebuildMark)
		{
			if(scripts == null)
			{
				scripts = new List<ScenesBase>();
			}
			else
			{
				scripts.Clear();
			}
			if(item != null && item.content != null)
			{
				getScriptsListOf(item.content, scripts);
			}
			getScriptsListOf(mGOPanelDialog, scripts);
			mRebuildMark = false;
		}
	}
	
	/// <summary>
	/// Appends the ScenesBase components of every object that UnityUtil.Visit hands to the
	/// callback. Nothing happens if either argument is null.
	/// </summary>
	public static void getScriptsListOf(GameObject go, List<ScenesBase> scripts)
	{
		if(go != null && scripts != null)
		{
			UnityUtil.Visit(go, delegate(GameObject innerGo) {
				ScenesBase[] scsBase = innerGo.GetComponents<ScenesBase>();
				if(scsBase != null)
				{
					scripts.AddRange(scsBase);
				}
				return false;
			});
		}
	}
	
	/// <summary>
	/// Delegates to scenesMain; a null scenesMain throws NullReferenceException.
	/// </summary>
	public static void switchContentItem(string itemName, AnimationDirection direction, bool destoryOthers = false, bool firstInit= false)
	{
		scenesMain.switchContentItem(itemName, direction, destoryOthers, firstInit);
	}
	
	public static void switchDialogItem(GameObject go)
	{
		scenesMain.switchDialogItem(go);
	}
	
	/// <summary>
	/// When the dialog panel is active, the dialog is cleared through scenesMain. Otherwise go is
	/// detached from its parent and sent the DestorySelf message.
	/// </summary>
	public static void hideDialogItem(GameObject go = null)
	{
		if(mGOPanelDialog != null && mGOPanelDialog.active)
		{
			scenesMain.switchDialogItem(null);
		}
		else if(go != null)
		{
			go.transform.parent = null;
			go.SendMessage("DestorySelf");
		}
	}
	
	public static void showToast(string msg, long time, string emotion= "xiaoxiong_2")
	{
		Toast.showToast(mGOPanelToast, msg, time, emotion);
	}
	
	public static void showToast(string msg, string emotion= "xiaoxiong_2")
	{
		Toast.showToast(mGOPanelToast, msg, emotion);
	}
	
	/// <summary>
	/// Uses the shared toast panel when it is active; otherwise the toast is shown on go at pos.
	/// </summary>
	public static void showToast(GameObject go, string toast, long time, Vector3 pos, string emotion="xiaoxiong_2")
	{
		if(mGOPanelToast != null && mGOPanelToast.active)
		{
			showToast(toast, time, emotion);
		}
		else
		{
			Toast.showToast(go, toast, time, pos, emotion);
		}
	}
	
	public static void showDialog(GameObject go)
	{
		switchDialogItem(go);
	}
	
	/// <summary>
	/// When the dialog panel is inactive and parent is null, nothing happens. When parented, go is
	/// placed at position with its local scale reset to 1.
	/// </summary>
	public static void showDialog(GameObject go, GameObject parent, Vector3 position)
	{
		if(mGOPanelDialog != null && mGOPanelDialog.active)
		{
			switchDialogItem(go);
		}
		else if(parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = position;
			go.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}
	
	/// <summary>
	/// Destroy is deferred until the end of the current frame.
	/// </summary>
	public static void destroyObj(GameObject go)
	{
		if(go != null)
		{
			UnityEngine.Object.Destroy(go);
		}
	}
	
	/// <summary>
	/// Coroutine: a plain int yield resumes on the next frame. The static fields still hold the
	/// destroyed panels afterward, and Unity's == null reports them as null.
	/// </summary>
	public static IEnumerator freeMem()
	{
		yield return 15;
		destroyObj(mGOPanelTop);
		destroyObj(mGOPanelContent);
		destroyObj(mGOPanelDialog);
		destroyObj(mGOPanelToast);
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}

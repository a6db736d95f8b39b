/*
 * Looks up other users in three ways (by name, by Sina Weibo friends, or by phone contacts) and
 * shows the matches as a scrolling list of item objects created from prefabs. Each search ends in
 * addFilterUsers, which replaces the result dictionary and the filter list. The caller then
 * switches to the result panel and raises mUpdate. On the next frame where mUpdate is set,
 * OnUpdate walks the dictionary: it creates items that have no object yet, reactivates or hides
 * the others, and lays out the table. Android-side calls are given the name "FindPkCamera", which
 * OnStart assigns to this object, together with the name of one of its methods, so their replies
 * come back to LoginEnd or the Callback methods.
 */
using System.Collections.Generic;
using JsonFx.Json;
using System;
using UnityEngine;

public class FindPk : ScenesBase
{
    public GameObject mGOPanelMain;
	public GameObject mGOPanelSearchByName;
    public GameObject mGOPanelSearchResult;
	public GameObject mGOIptSearchName;
	public GameObject mGOPanelResultList;

	public GameObject mGOListCamera;
	public GameObject mGOListTopLeft;
	public GameObject mGOListBottomRight;

	public GameObject mGOSprtSearchByNameBG;
	public GameObject mGOSprtBG;

	public GameObject mGOLoading;

	/// <summary>
	/// Maps each found user to its list item object, where null means not yet created. Replace it
	/// only through the result property.
	/// </summary>
	private ResultContent mResultContent;
	/// <summary>
	/// The users OnUpdate shows. Dictionary keys missing from this list get their items hidden, not
	/// destroyed.
	/// </summary>
	public List<WarppedFindUser> mFindUserFilterList = new List<WarppedFindUser>();

	/// <summary>
	/// Starts true, but OnUpdate returns early until result exists. It is cleared only after a full
	/// rebuild.
	/// </summary>
	private bool mUpdate = true;

	/// <summary>
	/// Set to false when a page returns fewer than COUNT users.
	/// </summary>
	private bool mHasMore = true;
	/// <summary>
	/// Set by LoginEnd on success, so searchByWeibo can go ahead before UserManager reports the new
	/// binding.
	/// </summary>
	private bool mBindedSina = false;
	
	private ContentItem mShowItem;

	/// <summary>
	/// Page index sent with each Weibo friends request.
	/// </summary>
	private int mWeiboPage;
	
    /// <summary>
    /// The setter destroys every item object of the previous content before storing the new one, so
    /// swapping results leaves no stale items under the list panel.
    /// </summary>
    public ResultContent result {
        get {
			return mResultContent;
        } 
        set {
			if(mResultContent != null)
			{
				mResultContent.destoryAll();	
				mResultContent = null;
			}	
			mResultContent = value;
		}
    }
	
	/// <summary>
	/// Only raises the flag. The rebuild itself happens in OnUpdate.
	/// </summary>
	public void update()
	{
		mUpdate = true;
	}
	
	/// <summary>
	/// OnUpdate reads this to pick the prefab. ContactResult selects the icon-less one, and any
	/// other value selects the normal one.
	/// </summary>
	public ContentItem showItem {
        get {
            return mShowItem;
        }
        set {
            mShowItem = value;
        }
    }

	/// <summary>
	/// Both structures receive the same user objects, so the Contains check in OnUpdate matches the
	/// dictionary keys.
	/// </summary>
	private void addFilterUsers(List<WarppedFindUser> users)
	{
		result = ResultContent.getResultContent(users);
		mFindUserFilterList.Clear();
		mFindUserFilterList.AddRange(users);
	}

	private void showLoading(bool show)
	{
		if(mGOLoading != null)
		{
			mGOLoading.SetActiveRecursively(show);
		}
	}

	public void searchByName()
	{
		// Null or empty input returns without sending a request.
		string name = NGUIUtil.getInputValue(mGOIptSearchName);	
		if(name == null || name.Length <= 0)
		{
			return;	
		}
		
		// Asks for at most 10 matches from offset 0. The first handler shows the spinner before
		// the request, the second handles the reply, and the other two only hide the spinner.
		WeltelixAPI.Social.getFriendsByName(name, 0, 10, new RPC.Callback(
			()=>{
				showLoading(true);
			},
			(string res, System.Net.WebHeaderCollection headers)=>
			{
				try
				{
					if(res != null && res.Length > 0)
					{
						// Only code 0 counts as success. Any other code leaves the current results
						// untouched.
						ResultTemplate<List<WarppedFindUser>> users = JsonUtil.DeserializeObject<ResultTemplate<List<WarppedFindUser>>>(res);	
						if(users != null && users.code == 0)
						{
							List<WarppedFindUser> data = users.data;
							UnityEngine.Debug.Log("SearchUserByName: " + (data == null ? 0 : data.Count));
							// Null data becomes an empty list, so old results are cleared even
							// when nothing matches.
							addFilterUsers(data ?? new List<WarppedFindUser>());
													
							if(data == null || data.Count <= 0)
							{
								// With no match, the user stays on the name panel with a toast and
								// an emptied input field.
								showToast("没找到这个人，重新输入一次吧", "xiaoxiong_2");	
	
								NGUIUtil.setIptContent(mGOIptSearchName, string.Empty);
							}else
							{
								switchShowPanel(ContentItem.Result);	
							}
							update();
							ScenesManager.needRebuildScripts();	
						}
					}
				}finally{
					// Runs even if deserialization throws, so the spinner never stays up after a
					// reply.
					showLoading(false);
				}
			},
			(string msg)=>
			{
				showLoading(false);
			},
			()=>
			{
				showLoading(false);
			}
		));
	}
	
	public void searchByWeibo(){
		// With no Sina binding known, this starts the Android binding flow and returns. Its answer
		// arrives in LoginEnd, and the search must then be started again.
		if(UserManager.getSinaBinding() == null && !mBindedSina)
		{
			// Stays -1 when there is no user or the user has no id.
			long userId = -1;
            if (UserManager.getUser() != null) {
		        if (UserManager.getUser().id != null) {
		            userId = (long) UserManager.getUser().id;
		        }
		    }
			
			Platform.callAndroid("startBinding", new object[]{
				"FindPkCamera",
				"LoginEnd",
				Constants.Binding.getBindingUrl(Constants.Binding.TYPE_WEIBO, userId, null, false), 
				Constants.Binding.TYPE_WEIBO,
				(long) -1, 
				string.Empty
			});			
			return;
		}
		
		WeltelixAPI.Social.getFriendsSina(mWeiboPage, 
			new RPC.Callback(
			()=>{
				showLoading(true);
			},
			(string res, System.Net.WebHeaderCollection headers)=>
			{
				UnityEngine.Debug.Log("WeiboFriends Res: " + res);	
				try
				{
					if(res != null && res.Length > 0)
					{
						ResultTemplate<List<WarppedFindUser>> users = JsonUtil.DeserializeObject<ResultTemplate<List<WarppedFindUser>>>(res);	
						// Unlike the name search, null data here keeps the previous results on
						// screen.
						if(users != null && users.code == 0 && users.data != null)
						{
							List<WarppedFindUser> data = users.data;
							UnityEngine.Debug.Log("searchByWeibo: " + data.Count);
							addFilterUsers(data);
								
							// COUNT is 20, so 20 users leave mHasMore true and 7 users set it
							// false.
							if(users.data.Count < COUNT)
							{
								mHasMore = false;
							}else
							{
								mHasMore = true;
							}
							
							switchShowPanel(ContentItem.Result);
							
							mUpdate = true;
							ScenesManager.needRebuildScripts();
						}
					}
				}finally{
					showLoading(false);
				}
			},
			(string msg)=>
			{
				showLoading(false);
			},
			()=>
			{
				showLoading(false);
			}
		));
	}	
	
	public class IPhoneContact
	{
		public string name;
		public string number;
	}
	
	public class Contacts
	{
		public List<IPhoneContact> data;
	}
	
	/// <summary>
	/// Wraps the raw JSON array in an object so it deserializes into Contacts, for example
	/// [{"name":"A","number":"1"}] becomes {"data":[{"name":"A","number":"1"}]}. Each contact
	/// becomes a user with id -1 and the phone binding type, keyed by number. The list is
	/// serialized and sent to getUsersByBindId, and the users it returns are shown as results.
	/// </summary>
	private void splitIphoneContacts(string contacts)
	{
		UnityEngine.Debug.Log("splitIphoneContacts: " + contacts);
		contacts = "{\"data\":" + contacts + "}";
		UnityEngine.Debug.Log("Iphone Contacts: " + contacts);
		Contacts dataObj = JsonUtil.DeserializeObject<Contacts>(contacts);	
		UnityEngine.Debug.Log("Iphone Contacts2: " + dataObj.data.Count);
		List<WarppedFindUser> users = new List<WarppedFindUser>();
		foreach(IPhoneContact contact in dataObj.data)
		{
			WarppedFindUser user = new WarppedFindUser();
			user.bindId = contact.number;
			user.name = contact.name;
			user.id = -1;
			user.bindType = Constants.Binding.TYPE_PHONE;
			users.Add(user);
		}
		
		string param = JsonUtil.SerializeObject(users);
		UnityEngine.Debug.Log("Contact Param: " + param);
		
		WeltelixAPI.Social.getUsersByBindId(param, Constants.Binding.TYPE_PHONE, new RPC.Callback(
			()=>{
				showLoading(true);
			},
			(string res, System.Net.WebHeaderCollection headers)=>
			{
				try
				{
					if(res != null && res.Length > 0)
					{
						UnityEngine.Debug.Log("getUsersByBindId11: " + res);
						ResultTemplate<List<WarppedFindUser>> found = JsonUtil.DeserializeObject<ResultTemplate<List<WarppedFindUser>>>(res);	
						if(found != null && found.code == 0 && found.data != null)
						{
							UnityEngine.Debug.Log("getUsersByBindId: " + found.data.Count);
							addFilterUsers(found.data);
							
							switchShowPanel(ContentItem.Result);
							
							mUpdate = true;
							ScenesManager.needRebuildScripts();
						}
					}
				}finally{
					showLoading(false);
				}
			},
			(string msg)=>
			{
				showLoading(false);
			},
			()=>
			{
				showLoading(false);
			}
		));
	}
	
	/// <summary>
	/// Asks for a rebuild and reads contacts at once. RebuildContactsDbCallback reads them again if
	/// nothing is listed by then.
	/// </summary>
	public void searchByContact()
	{
		rebuildContactsDb();
		getContacts();
	}
	
	public void rebuildContactsDb()
	{
		// Passes this object's name, the reply method and a base API address to the native side.
		Platform.callAndroid("rebuildContactsDb",
			new object[]{
				"FindPkCamera",
				"RebuildContactsDbCallback", 
				"http://www.toyclaw.example/api/"});
	}
	
	public void RebuildContactsDbCallback(string res)
	{
		UnityEngine.Debug.Log("RebuildContactsDbCallback: "+res);
		if(res == null || res.Length <= 0)
		{
			return;	
		}
		
		// Refetches only when no users are listed, so results already shown by the direct read are
		// not replaced.
		if(mFindUserFilterList == null || mFindUserFilterList.Count <= 0)
		{
			mFindUserFilterList.Clear();
			UnityEngine.Debug.Log("RebuildContactsDbCallback: getContacts");
			getContacts();	
		}
	}
	
	public void getContacts(){
		// Asks for the first COUNT contacts from index 0. They arrive in GetContactsCallback.
		bool test = Platform.callAndroid<bool>(
			"getContactsByIndex",
			new object[]{
				"FindPkCamera",
				"GetContactsCallback", 
				0,	
				COUNT
			});
	}
		
	public void GetContactsCallback(string res){
		UnityEngine.Debug.Log("GetContactsCallback: "+res);
		
		// Expects a JSON array of users. A null or empty list leaves the screen as it was.
		List<WarppedFindUser> users = JsonUtil.DeserializeArray<WarppedFindUser>(res);
		
		if(users != null && users.Count > 0)
		{
			addFilterUsers(users);
			
			if(users.Count < COUNT)
			{
				mHasMore = false;
			}else
			{
				mHasMore = true;
			}
			
			switchShowPanel(ContentItem.Result);
			
			mUpdate = true;
			ScenesManager.needRebuildScripts();
		}
	}
	
	/// <summary>
	/// Each case sets all four objects, so one panel state holds at a time. ContactResult falls to
	/// default and changes nothing.
	/// </summary>
	public void switchShowPanel(ContentItem item)
	{
		switch(item)
		{
			case ContentItem.Main:
				mGOSprtBG.SetActiveRecursively(true);
				mGOPanelSearchResult.SetActiveRecursively(false);
				mGOPanelMain.SetActiveRecursively(true);
				mGOPanelSearchByName.SetActiveRecursively(false);
				break;
			case ContentItem.SearchName:
				mGOSprtBG.SetActiveRecursively(false);
				mGOPanelSearchResult.SetActiveRecursively(false);
				mGOPanelMain.SetActiveRecursively(false);
				mGOPanelSearchByName.SetActiveRecursively(true);
				break;
			case ContentItem.Result:
				mGOSprtBG.SetActiveRecursively(true);
				mGOPanelSearchResult.SetActiveRecursively(true);
				mGOPanelMain.SetActiveRecursively(false);
				mGOPanelSearchByName.SetActiveRecursively(false);
				break;
			default:
				break;
		}
	}
	
	public void showSearchByNamePanel()
	{
		switchShowPanel(ContentItem.SearchName);
	}
	
    public override void OnStart()
    {
        // Native callbacks look this object up by this name, so the rename must come before any
        // native call.
        gameObject.name = "FindPkCamera";
		mGOPanelMain.SetActiveRecursively(true);
		mGOPanelSearchByName.SetActiveRecursively(false);
		mGOPanelSearchResult.SetActiveRecursively(false);
		
		setupListViewport();
		
		// Refreshes the binding early so a later Weibo search may skip the binding flow.
		if(UserManager.getSinaBinding() == null)
		{
			UserManager.updateBinding();
		}
		
		showLoading(false);
    }
	
	public void setupListViewport()
	{
		// The viewport is configured only when all three references are set.
		if(mGOListCamera != null && mGOListTopLeft != null && mGOListBottomRight != null)	
		{
			UIViewport port = mGOListCamera.GetComponent<UIViewport>();
			UnityEngine.Debug.Log("NGUITools.FindCameraForLayer(LayerMask.NameToLayer()): "+NGUITools.FindCameraForLayer(UnityEngine.LayerMask.NameToLayer("models")));
			// The list is clipped against the camera that renders the "models" layer, inside the
			// rectangle spanned by the two corner transforms.
			port.sourceCamera = NGUITools.FindCameraForLayer(UnityEngine.LayerMask.NameToLayer("models"));
			port.topLeft = mGOListTopLeft.transform;
			port.bottomRight = mGOListBottomRight.transform;
		}
	}

	/// <summary>
	/// Page size shared by contact reads and Weibo paging.
	/// </summary>
	private const int COUNT = 20;
	public override void OnUpdate()
	{
		if(mUpdate)
		{
			// Returns with the flag still set, so an early update request runs once results exist.
			if(mFindUserFilterList == null || result == null || result.findUsersGODic == null){ return; }
			
			// Counts only shown items, in dictionary order, so visible items get positions 0, 1, 2
			// and so on with no gaps.
			int index = 0;	
			UIDraggableCamera draggableCamera = mGOListCamera.GetComponent<UIDraggableCamera>();
			
			// New objects are collected here, because writing into findUsersGODic while
			// enumerating it would break the foreach.
			Dictionary<WarppedFindUser, GameObject> nextDic = new Dictionary<WarppedFindUser, GameObject>();
			foreach(KeyValuePair<WarppedFindUser, GameObject> item in result.findUsersGODic)
			{
				WarppedFindUser key = item.Key;
				if(key != null)
				{
					GameObject go = item.Value;
					if (mFindUserFilterList.Contains(key)) {
						// 初始化数据
						if(go == null)
						{
							string prefab = "Prefab/FindPkResultItem";						
							if(showItem.Equals(ContentItem.ContactResult))
							{
								prefab = "Prefab/FindPKResultItemNoIcon";							
							}
							go = Instantiate(Resources.Load(prefab)) as GameObject;
							go.layer = gameObject.layer;
							// For example, status -1 gives "3_" plus the name, and status 2 gives
							// "6_" plus the name.
							go.name = Mathf.Abs(key.status + 4) + "_" + key.name;	
							go.transform.parent = mGOPanelResultList.transform;
							go.transform.localPosition = new Vector3(0,0,0);
							go.transform.localScale = new Vector3(1,1,1);
							FindPKResultItem item1 = go.GetComponent<FindPKResultItem>();
							if(item1 != null)
							{
								item1.setWrappedUser(mGOPanelResultList,key,index++);
							}
							nextDic.Add(key, go);
						}else
						{
							FindPKResultItem item1 = go.GetComponent<FindPKResultItem>();
							if(item1 != null)
							{
								item1.updateIndex(index++);
							}
							go.SetActiveRecursively(true);
						}
						
						// Set on every pass, so both new and reused items drag the list camera.
						UIDragCamera dragCamera = go.GetComponent<UIDragCamera>();
						if(dragCamera != null)
						{
							dragCamera.draggableCamera = draggableCamera;
						}
					}else
					{
						if(go != null)
						{
							go.SetActiveRecursively(false);
						}
					}
				}
			}
			if(nextDic != null && nextDic.Count > 0)
			{
				foreach(KeyValuePair<WarppedFindUser, GameObject> item in nextDic)
				{
					// Stores the created objects so later passes reuse them and destoryAll can
					// remove them.
					result.findUsersGODic[item.Key] = item.Value;
				}		
				nextDic.Clear();
			}
			
			// Once the items have changed, the viewport is resized, the items are moved to the
			// "list" layer and the table is laid out again.
			NGUIUtil.setViewportSize(mGOListCamera, 1.2f);
			NGUIUtil.updateLayers(mGOPanelResultList, UnityEngine.LayerMask.NameToLayer("list"));

			NGUIUtil.repositionTable(mGOPanelResultList);
			
			mUpdate = false;
		}
	}
	
	public class ResultContent
	{
		public Dictionary<WarppedFindUser, GameObject> findUsersGODic = new Dictionary<WarppedFindUser, GameObject>();
		
		/// <summary>
		/// Each user starts with a null object. A user listed twice would make Dictionary.Add
		/// throw.
		/// </summary>
		public static ResultContent getResultContent(List<WarppedFindUser> users)
		{
			ResultContent result = new ResultContent();
			result.findUsersGODic.Clear();
			if(users != null)
			{
				foreach(WarppedFindUser user in users)
				{
					result.findUsersGODic.Add(user,null);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Destroys the item but leaves its key in the dictionary.
		/// </summary>
		public void destory(WarppedFindUser key)
		{
			GameObject go = null;
			if(findUsersGODic.TryGetValue(key, out go))
			{
				UnityEngine.Object.Destroy(go);	
			}
		}

		
		/// <summary>
		/// Destroys every created item, then empties the dictionary.
		/// </summary>
		public void destoryAll()
		{
			foreach(GameObject go in findUsersGODic.Values)	
			{
				if(go != null)
				{
					UnityEngine.Object.Destroy(go);
				}
			}
			findUsersGODic.Clear();
		}
	}
	
	public enum ContentItem
	{
         Main,
		 SearchName,
		 ContactResult,
		 Result,
	}

    /// <summary>
    /// Receives the native binding result. Code 0 refreshes the binding and unblocks the Weibo
    /// search.
    /// </summary>
    public void LoginEnd(string res){
        Debug.Log("LoginEnd:" + res);
		
        if(res != null && res.Length > 0){
			LoginResult result = JsonUtil.DeserializeObject<LoginResult>(res);	
			if(result != null && result.code == 0)
			{
	            UserManager.updateBinding();
				mBindedSina = true;
				showToast("绑定成功", "xiaoxiong");
			}else
			{
				string msg = "绑定失败";
				// The default failure text is replaced by the returned msg unless that msg reads
				// "false" in any letter case.
				if(!"false".Equals(result.msg == null ? string.Empty : result.msg.ToLower()))
				{
					msg = result.msg;	
				}
				showToast(msg, "xiaoxiong_2");
			}
        }
	}
	
	public void close()
	{
		// Hiding goes through the shared dialog handling of ScenesBase.
		ScenesBase.hideDialog();
	}
}

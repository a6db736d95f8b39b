/*
 * Scene that shows a nine-slot shelf of toys for one level, chosen through the static userLevel
 * and level before the scene starts. OnStart shows the level name and arms mUpdate, or hides the
 * title when no level is set. LevelManager.updateUserLevel fills userLvls asynchronously. OnUpdate
 * waits for that result, refreshes userLevel and builds the grid once. invalidate and
 * BossUnlockCallBack re-arm the rebuild for the next update. StartLevelToys rebuilds at once and
 * sets innerStorage.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyToyStorage : ScenesBase {
	
	public const string TOY_ITEM		= "Prefab/NewUI/ShelfItem";
	
	/// <summary>
	/// Shared statics; ToyAdapter reads userLevel and level directly instead of going through its
	/// MyToyStorage reference.
	/// </summary>
	public static UserLevel userLevel = null;
	public static Level level;
	
	public GameObject mGOLevelCatcherObj;

	private bool mUpdate = true;

	private List<UserLevel> userLvls;
	
	/// <summary>
	/// True only after StartLevelToys rebuilds the grid; OnStart and OnUpdate set it back to false.
	/// </summary>
	public static bool innerStorage = false;

	public void setGOLevelCatcherObj( GameObject lc ){
		mGOLevelCatcherObj = lc;
	}
	
	public GameObject getGOLevelCatcherObj(){
		return mGOLevelCatcherObj;
	}
	
	public void StartLevelToys(){
		if( userLevel != null && level != null ){
			// Both are fetched again from LevelManager so the grid shows current counts. The grid
			// sits at y -50 here, against -20 in setupToyList.
			userLevel = LevelManager.getUserLevel( userLevel.levelType.Value, userLevel.levelNum.Value );
			level = LevelManager.GetLevel( userLevel.levelType.Value, userLevel.levelNum.Value );
			setupToyListAnim( -50 );
			mUpdate = false;
			innerStorage = true;
		}
	}

	public override void OnStart() {
		SettingMgr.guide("my_toy",  (string guide)=>{
			ScenesBase.showToast(guide, 5, "xiaoxiong");
		});

		AudioMgr.configSceneButtonSound ();
		innerStorage = false;
		
		// The callback may fire later. userLvls is only checked for null in OnUpdate, so until it
		// arrives no grid is built.
		LevelManager.updateUserLevel((List<UserLevel> lvls)=>{
			userLvls = lvls;
		});
		
		// With no level chosen, the title is hidden and mUpdate stays false. OnUpdate also needs
		// userLevel, so even invalidate cannot build the grid in this case.
		if( userLevel == null || level == null ){
			GameObject levelName = gameObject.transform.FindChild ("level_name").gameObject;
			GameObject topLblBg  = gameObject.transform.FindChild ("top_lbl_bg").gameObject;
			levelName.SetActiveRecursively(false);
			topLblBg .SetActiveRecursively(false);
			mUpdate = false;
		}else{
			GameObject levelName = gameObject.transform.FindChild ("level_name").gameObject;
			NGUIUtil.setLblContent( levelName, level.name );
			mUpdate = true;
		}
	}

	public override void OnUpdate (){
		// All three conditions must hold. For example, if a level is chosen but updateUserLevel
		// has not returned yet, the check repeats every frame until userLvls is set.
		if( mUpdate && userLevel != null && userLvls != null ){
			innerStorage = false;

			userLevel = LevelManager.getUserLevel( userLevel.levelType.Value, userLevel.levelNum.Value );
			setupToyList();
			mUpdate = false;
		}
	}

	void setupToyList(){
		// Removes any earlier grid by name before building a new one. Destroy takes effect at the
		// end of the frame, so the old and new grids briefly share the name.
		Transform childGrid = gameObject.transform.FindChild( "ShelfGrid" );
		if( childGrid != null ){
			GameObject.Destroy( childGrid.gameObject );
		}

		GameObject go = Instantiate( Resources.Load( "Prefab/NewUI/ShelfGrid" ) ) as GameObject;
		UITweener ut = doShowAnimationRightIn( go, 1f );
		go.name = "ShelfGrid";
		
		go.transform.parent = gameObject.transform;
		go.transform.localPosition = new Vector3( 0,   -20,     0 );
		go.transform.localScale = new Vector3(1, 1, 1);

		ShelfGrid shelfGrid = go.AddComponent<ShelfGrid>();
		shelfGrid.setTop( -65 );

		ToyAdapter adapter = new ToyAdapter();
		adapter.setGameObject( gameObject );
		adapter.setMyself( this );

		shelfGrid.setAdapter( adapter );
		shelfGrid.OnUpdate();
	}

	/// <summary>
	/// Same steps as setupToyList, but with a caller-chosen y and 0.7 passed to
	/// doShowAnimationRightIn instead of 1.
	/// </summary>
	void setupToyListAnim( float y ){
		Transform childGrid = gameObject.transform.FindChild( "ShelfGrid" );
		if( childGrid != null ){
			GameObject.Destroy( childGrid.gameObject );
		}
		
		GameObject go = Instantiate( Resources.Load( "Prefab/NewUI/ShelfGrid" ) ) as GameObject;
		UITweener ut = doShowAnimationRightIn( go, 0.7f );
		go.name = "ShelfGrid";
		
		go.transform.parent = gameObject.transform;
		go.transform.localPosition = new Vector3( 0,   y,     0 );
		go.transform.localScale = new Vector3(1, 1, 1);

		ShelfGrid shelfGrid = go.AddComponent<ShelfGrid>();
		shelfGrid.setTop( -65 );
		
		ToyAdapter adapter = new ToyAdapter();
		adapter.setGameObject( gameObject );
		adapter.setMyself( this );
		
		shelfGrid.setAdapter( adapter );
		shelfGrid.OnUpdate();
	}

	public void invalidate(){
		mUpdate = true;
	}

	/// <summary>
	/// Expects userLevel to be non-null. Both branches re-arm mUpdate so the grid rebuilds; they
	/// differ only in the toast shown for GOLD and other levels.
	/// </summary>
	public void BossUnlockCallBack(){
		if( userLevel.levelType.Value == Constants.LevelType.GOLD ){
			ScenesBase.showToast("恭喜，真实奖品解锁了！它将马上出现在你的娃娃机内哦～", "xiaoxiong" );
			mUpdate = true;
		}else{
			ScenesBase.showToast("恭喜，BOSS解锁了！它将马上出现在你的娃娃机内哦～", "xiaoxiong");
			mUpdate = true;
		}
	}
	
	/// <summary>
	/// Supplies ShelfGrid with the slot count and one MyToyItem view per slot.
	/// </summary>
	public class ToyAdapter: ShelfAdapter{
		public GameObject mGameObject;
		public MyToyStorage myself;
		
		public void setGameObject( GameObject pGameObject ){
			mGameObject = pGameObject;
		}
		
		public void setMyself( MyToyStorage m ){
			myself = m;
		}
		
		public override int getCount(){
			// Nine fixed slots, matching the nine cases in getToyId and getToyCount. Any other
			// index would give toy id 0 and count 0.
			return 9;
		}
		
		public override GameObject getView( int index ){
			GameObject go = Instantiate( Resources.Load( TOY_ITEM ) ) as GameObject;
			go.name = "MyToyItem" + index;
			
			MyToyItem myToyItem = go.AddComponent<MyToyItem>();
			
			int toyId = getToyId( index );
			int count = getToyCount( index );

			myToyItem.setTarget( mGameObject );
			// Every slot receives the same static userLevel and level; only index, toyId and count
			// differ.
			myToyItem.setUserLevel( userLevel );
			myToyItem.setLevel( level );
			myToyItem.setIndex( index );
			myToyItem.setToyId( toyId );
			myToyItem.setCount( count );
			myToyItem.setMyself( myself );
		
			return go;
		}
		
		private int getToyId( int index ){
			int toyId = 0;
			// Slots map to the toy fields in the order 0,1,2,7,8,3,6,5,4, so slot 3 shows toy7.
			// getToyCount uses the same order, which keeps each id paired with its count.
			switch( index ){
			case 0: toyId = level.toy0.Value; break;
			case 1: toyId = level.toy1.Value; break;
			case 2: toyId = level.toy2.Value; break;
			case 3: toyId = level.toy7.Value; break;
			case 4: toyId = level.toy8.Value; break;
			case 5: toyId = level.toy3.Value; break;
			case 6: toyId = level.toy6.Value; break;
			case 7: toyId = level.toy5.Value; break;
			case 8: toyId = level.toy4.Value; break;
			}
			return toyId;
		}
		
		private int getToyCount( int index ){
			int count = 0;
			switch( index ){
			// A null count is shown as 0.
			case 0: count = (userLevel.cnt0 == null) ? 0 : userLevel.cnt0.Value; break;
			case 1: count = (userLevel.cnt1 == null) ? 0 : userLevel.cnt1.Value; break;
			case 2: count = (userLevel.cnt2 == null) ? 0 : userLevel.cnt2.Value; break;
			case 3: count = (userLevel.cnt7 == null) ? 0 : userLevel.cnt7.Value; break;
			case 4: count = (userLevel.cnt8 == null) ? 0 : userLevel.cnt8.Value; break;
			case 5: count = (userLevel.cnt3 == null) ? 0 : userLevel.cnt3.Value; break;
			case 6: count = (userLevel.cnt6 == null) ? 0 : userLevel.cnt6.Value; break;
			case 7: count = (userLevel.cnt5 == null) ? 0 : userLevel.cnt5.Value; break;
			case 8: count = (userLevel.cnt4 == null) ? 0 : userLevel.cnt4.Value; break;
			}
			return count;
		}
	}
}

/*
 * Shows the show-off goods from the server one at a time, as a sliding carousel under the list
 * machine's transform. Start requests the list, and its callback only stores the data. Update then
 * builds the first item once, on the first frame where the list is non-empty. showNextLeft and
 * showNextRight step the index with wraparound and spawn the neighbour 640 units to one side. Both
 * items are then tweened, and switchAnimEnd swaps the incoming item in as current.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 晒将列表
public class ShowRewardList : ScenesBase {
	
	public GameObject mGOListMachine;
	public GameObject mGOBtnNextLeft;
	public GameObject mGOBtnNextRight;
	
	private Transform mListTrans;
	
	public GameObject mGOCurrentItem;
	public GameObject mGONextItem;
	
	/// <summary>
	/// Starts empty, so Update builds nothing until the request callback replaces it.
	/// </summary>
	private List<GoodItem> mGoodItemList = new List<GoodItem>();
	
	/// <summary>
	/// One-shot flag that limits building the first item to a single frame.
	/// </summary>
	private bool mUpdate = true;

	/// <summary>
	/// True while no switch animation is running. The showNext methods clear it, and switchAnimEnd
	/// sets it again, so rapid clicks can't start overlapping switches.
	/// </summary>
	private bool mLeftRight = true;

	public const string SHOW_OFF_ITEM = "Prefab/NewUI/ShowOffItemNew";

	public Transform listTrans{
		
		get{
			if( mListTrans == null ){
				mListTrans = mGOListMachine.transform;
			}
			return mListTrans;
		}
	}
	
	// Use this for initialization
	void Start () {
		WeltelixAPI.PropShop.getShowOffList( 0, 99, new RPC.Callback (null, delegate(string res, System.Net.WebHeaderCollection headers) {
			Debug.Log("getShowOffItem:" + res);
			// The list is replaced only when the response is non-empty, parses with code 0 and has
			// non-null data; otherwise the empty list stays and nothing is shown.
			if( res != null && res.Length > 0 ){
				ResultTemplate<List<GoodItem>> result = JsonUtil.DeserializeObject<ResultTemplate<List<GoodItem>>>( res );
				if( result != null && result.code != null && result.code.Value == 0 ){
					if( result.data != null ){
						mGoodItemList = result.data;
					}
				}
			}
		}));
	}

	private int currentIndex = 0;
	
	// Update is called once per frame
	void Update () {
		if ( mUpdate && mGoodItemList != null && mGoodItemList.Count > 0 ) {
			GoodItem goodItem = mGoodItemList[currentIndex];
			mGOCurrentItem = setChild( goodItem, new Vector3(0, 0, 0) );
			
			Debug.Log("================================== " + mGoodItemList.Count);
			setDirectionBtnAble( true );
			mUpdate = false;
		}
	}

	private GameObject setChild( GoodItem goodItem, Vector3 position ){				
		GameObject childGameObject = Util.LoadPrefab(SHOW_OFF_ITEM);
		
		ShowOffItem showOffItem = childGameObject.GetComponent<ShowOffItem>();
		if( showOffItem != null ){
			showOffItem.goodItem = goodItem;
		}
		// Parenting under listTrans makes the positions local to the list, so 0 is the centre slot
		// and ±640 are the side slots.
		childGameObject.transform.parent = listTrans;
		childGameObject.transform.localPosition = position;
		childGameObject.transform.localScale = new Vector3(1, 1, 1);

		return childGameObject;
	}

	private void setDirectionBtnAble( bool enable ){
	}
	
	public void showNextLeft(){
		if( mLeftRight && mGoodItemList != null && mGoodItemList.Count > 0 ){
			mLeftRight = false;
			Debug.Log("showNextLeft " + currentIndex);
			// Wraps to the last item: with 5 items at index 0, currentIndex becomes 5 and the
			// pre-decrement reads index 4.
			if( currentIndex <= 0 ){
				currentIndex = mGoodItemList.Count;
				GoodItem goodItem = mGoodItemList[--currentIndex];
				mGONextItem = setChild( goodItem, new Vector3(-640, 0, 0) );
				showSwitchAnim( 1 );
			}else{
				GoodItem goodItem = mGoodItemList[--currentIndex];
				mGONextItem = setChild( goodItem, new Vector3(-640, 0, 0) );
				showSwitchAnim( 1 );
			}
		}
	}
	

	public void showNextRight(){
		if( mLeftRight && mGoodItemList != null && mGoodItemList.Count > 0 ){
			mLeftRight = false;
			Debug.Log("showNextRight " + currentIndex);
			// Wraps to the first item: with 5 items at index 4, currentIndex resets to 0.
			if( currentIndex >= mGoodItemList.Count - 1 ){
				currentIndex = 0;
				GoodItem goodItem = mGoodItemList[0];
				mGONextItem = setChild( goodItem, new Vector3(640, 0, 0) );
				showSwitchAnim( 0 );
			}else{
				GoodItem goodItem = mGoodItemList[++currentIndex];
				mGONextItem = setChild( goodItem, new Vector3(640, 0, 0) );
				showSwitchAnim( 0 );
			}
		}
	}
	
	private void showSwitchAnim( int direction ){
		setDirectionBtnAble( false );
		
		Vector3 currentPos = new Vector3(0, 0, 0);
		Vector3 nextPos = new Vector3(0, 0, 0);
		
		// Direction 0 comes from showNextRight: the current item slides to -640 while the next one
		// comes in from +640. Direction 1 mirrors this.
		switch( direction ){
		case 0:
			currentPos = new Vector3(-640, 0, 0);
			nextPos = new Vector3(0, 0, 0);
			break;
		case 1:
			currentPos = new Vector3(640, 0, 0);
			nextPos = new Vector3(0, 0, 0);			
			break;
		default: break;
		}
		
		TweenPosition tf1 = TweenPosition.Begin( mGOCurrentItem, 0.3f, currentPos );
		tf1.method = UITweener.Method.EaseIn;
		tf1.eventReceiver = null;
		tf1.callWhenFinished = null;
		
		TweenPosition tf2 = TweenPosition.Begin( mGONextItem, 0.3f, nextPos );
		tf2.method = UITweener.Method.EaseIn;
		tf2.eventReceiver = gameObject;
		// Tags the tween with the outgoing item's name so switchAnimEnd can check that it still
		// matches the current item before destroying it.
		tf2.objTag = mGOCurrentItem.name;
		tf2.callWhenFinished = "switchAnimEnd";
		
	}
	
	public void switchAnimEnd( string t ){
		// Switching is re-enabled even when the tag no longer matches the current item.
		mLeftRight = true;
		if( !t.Equals( mGOCurrentItem.name ) ){
			return;
		}
		GameObject.Destroy( mGOCurrentItem );
		mGOCurrentItem = mGONextItem;
		setDirectionBtnAble( true );
	}
	
	public override bool setupTopTitle( GameObject btn ){
		NGUIUtil.setSpriteContent( btn, "show_off_title");
		btn.SetActiveRecursively(true);
		return true;
	}
	
	private Vector2 first = Vector2.zero;
	private Vector2 second = Vector2.zero;
	
	void OnGUI() {
		// Tracks the drag direction between successive drag events by comparing each position with
		// the previous one, which is then replaced; the result is only printed.
		if (Event.current.type == EventType.MouseDown) {
			first = Event.current.mousePosition; 
		}    
		
		if (Event.current.type == EventType.MouseDrag) {
			second = Event.current.mousePosition;
			if (second.x < first.x) {
				print("left");
			}
			if (second.x > first.x) {
				print("right");
			}
			first = second;
		}
	}
}

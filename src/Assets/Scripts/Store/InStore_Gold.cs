/*********************************************************************** 
	purpose   : 金币商场 列表
 ***********************************************************************/
#define USER_Activity_Sort
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Gets the goods list from StoreManager or, when that returns null, requests it from the prop shop
/// service and parses the JSON reply. Either way, the list is filtered and shown in a newly
/// instantiated ShelfGrid under this scene's game object. The nested GoodsAdapter feeds that grid:
/// it builds one shelf item prefab per remaining good and passes it this scene's game object and
/// instance. mGoodItems keeps the last list received.
/// </summary>
public class InStoreGold : ScenesBase {
	public const string GOODS_ITEM = "Prefab/NewUI/ShelfItem";
	private List<GoodItem> mGoodItems;
	public GameObject mGOLevelCatcherObj; 
	public static int back=0;	
	public void setGOLevelCatcherObj(GameObject lc){
		mGOLevelCatcherObj=lc;
	}
	public GameObject getGOLevelCatcherObj(){
		return mGOLevelCatcherObj;
	}
	public override void OnStart(){
		mGoodItems=StoreManager.GetGoodList();
		if (mGoodItems!=null) {
			setupGoodItemList(mGoodItems);
		}else{
			// Network fallback: the shelf is built only when the reply is non-empty, parses and
			// has code 0; otherwise nothing is shown.
			getGoodListItem();
		}			
	}
	private void getGoodListItem(){
		WeltelixAPI.PropShop.getPropShopList(
			new RPC.Callback(null,
		    (res, headers) => {
				if(res != null && res.Length > 0){
					ResultTemplate<List<GoodItem>> resultTemplate = JsonUtil.DeserializeObject<ResultTemplate<List<GoodItem>>>(res);
					if (resultTemplate != null) {
				    	if(resultTemplate.code == 0){
				    		mGoodItems=resultTemplate.data;
				    		setupGoodItemList(mGoodItems);
				    	}
					}
				}			    	
			},
			null,
			null));
	}
	private void setupGoodItemList(List<GoodItem> plist){
		// An existing grid is destroyed first, so a second call replaces the shelf instead of
		// stacking another one.
		Transform t = this.gameObject.transform.FindChild("ShelfGrid");
		if(t != null){
			Destroy(t.gameObject);
		}
		GameObject core = Instantiate(Resources.Load("Prefab/NewUI/ShelfGrid")) as GameObject;
		UITweener t1=doShowAnimationRightIn(core,0.7f);		
		List<GoodItem> uiGoodList=new List<GoodItem>();
		if (plist!=null) {
			foreach (GoodItem goodItem in plist) {
				if(goodItem!=null){
					if (goodItem.type!=null) {
						// Goods with a null type, or with type 2, 3, 6 or 8, are left out.
						if (goodItem.type.Value!=3 &&
							goodItem.type.Value!=6   &&
						    goodItem.type.Value!=2   &&
						    goodItem.type.Value!=8) {
							GoodItemConfig good_gold_config=goodItem.config==null?null:JsonUtil.DeserializeObject<GoodItemConfig>(goodItem.config); 
							// A good is kept only if it has no config, its config fails to parse,
							// or its iapProductId is null or at most one character long; an id
							// such as "ab" drops it.
							if (goodItem.config==null || good_gold_config==null || good_gold_config.iapProductId==null ||good_gold_config.iapProductId.Length<=1 ) {
								uiGoodList.Add (goodItem);
							}
						}
					}
				}
			}				
		} 
		// More than nine goods adds a draggable panel with its x and z scale set to zero.
		if (uiGoodList!=null && uiGoodList.Count>9) {			
			UIDraggablePanel uidg= core.AddComponent<UIDraggablePanel>();
			uidg.scale.x=0;
			uidg.scale.z=0;
		}
		core.name = "ShelfGrid";		
		core.transform.parent = this.gameObject.transform;
		core.transform.localPosition = new Vector3(0, -10, 0);
		core.transform.localScale = new Vector3(1f, 1f, 1f);
		ShelfGrid sg = core.AddComponent<ShelfGrid>();
		sg.setTop (-80f);
		GoodsAdapter adapter = new GoodsAdapter();
		adapter.setList(uiGoodList);
		adapter.setGameObject(this.gameObject);
		adapter.setMyself (this);
		// The adapter is attached before OnUpdate so the grid can ask it for the count and the
		// item views.
		sg.setAdapter(adapter);
		sg.OnUpdate();
	}
	public class GoodsAdapter : ShelfAdapter{
		private List<GoodItem> mList;
		private GameObject mGameObject;
		private InStoreGold myself;
		public void setMyself(InStoreGold p){
			myself = p;
		}		
		public void setList(List<GoodItem> list){
			mList = list;
		}
		public override int getCount(){			
			// setList must be called before this; setupGoodItemList always passes a non-null list.
			return mList.Count;
		}
		public void setGameObject(GameObject pGameObject){			
			mGameObject = pGameObject;
		}
		public override GameObject getView(int index) {			
   			// Each call instantiates a new prefab, so the returned object is new every time.
   			GameObject core = Instantiate( Resources.Load(GOODS_ITEM) ) as GameObject;
			GoldGoodsItem bagsGoodsItem = core.AddComponent<GoldGoodsItem>();
			GoodItem goodItem = mList[ index ];
			bagsGoodsItem.setGoodItem( goodItem );
			bagsGoodsItem.setGameObject(mGameObject);
			bagsGoodsItem.setMyself (myself);
			return core;
		}
	}
}

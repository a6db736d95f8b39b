/*
 * Fills one show-off list entry from goodItem, which must be assigned before Start runs; when it
 * is null, nothing is filled. The name and content labels are set right away. The avatar and the
 * photo then load through ImageCache, and the loading indicator hides only when the photo texture
 * arrives.
 */
using UnityEngine;

public class ShowOffItem : ScenesBase {

	public GameObject nameTextObj;
	public GameObject topTextObj;
	public GameObject bottomTextObj;
	public GameObject iconTextureObj;
	public GameObject contentTextureObj;

	public GameObject loadingObj;
	
	private GoodItem mGoodItem;

	public GoodItem goodItem{
		get{
			return mGoodItem;
		}set{
			mGoodItem = value;
		}
	}


	// Use this for initialization
	void Start () {
		if( mGoodItem != null ){
			NGUIUtil.setLblContent( nameTextObj, mGoodItem.name );
			
			if( mGoodItem.vip != null ){
				if( mGoodItem.vip.Value > 0 ){
					Debug.Log("is vip ..");
				}
			}
			
			NGUIUtil.setLblContent( bottomTextObj, mGoodItem.content );
			
			ImageCache.get( gameObject, mGoodItem.userUrl, delegate (Texture2D tt, object obj){
				if( tt != null ){
					NGUIUtil.setTextureContent( iconTextureObj, tt );
				}
			} );
			
			
			// A null texture leaves the loading indicator visible.
			ImageCache.get( gameObject, mGoodItem.iconUrl, delegate (Texture2D tt, object obj){
				if( tt != null ){
					loadingObj.SetActiveRecursively( false );
					NGUIUtil.setTextureContent( contentTextureObj, tt );
				}
			} );
		}
	}
}

/*
 * Displays one prize entry. A caller sets its PrizeInfo, and the first Update after that fills the
 * nickname and time labels. It also requests the user and goods icons, each applied only when the
 * loaded texture is non-null.
 */
using UnityEngine;

public class PrizeInfoItem : MonoBehaviour
{
	//===================通过inspect 面板赋值的成员变量===============
	PrizeInfo mPrizeInfo;
	/// <summary>
	/// Cleared after the first fill, so a later setPrizeInfo call does not redraw the item.
	/// </summary>
	bool mUpdate = true;
	
	public GameObject mGOTxtrUserIcon;
	public GameObject mGOTxtrGoodIcon;
	public GameObject mGOLblNickname;
	public GameObject mGOLblTime;
	
	public void setPrizeInfo(PrizeInfo info)
	{
		mPrizeInfo = info;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	void initView()
	{
		NGUIUtil.setLblContent(mGOLblNickname, mPrizeInfo.userNickname);
		// updateTime is read as milliseconds for formatting.
		NGUIUtil.setLblContent(mGOLblTime, TimeUtil.getTimeStrFromMillisesonds(mPrizeInfo.updateTime));
		
		ImageCache.get(gameObject, mPrizeInfo.userIconUrl, delegate(Texture2D tt, object tag) {
			if(tt != null){
				NGUIUtil.setTextureContent(mGOTxtrUserIcon, tt);
			}	
		});
		
		ImageCache.get(gameObject, mPrizeInfo.goodIconUrl, delegate(Texture2D tt, object tag) {
			if(tt != null){
				NGUIUtil.setTextureContent(mGOTxtrGoodIcon, tt);
			}	
		});
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(mUpdate && mPrizeInfo != null){
			initView();
			mUpdate = false;
		}
	}
}

/*
 * Confirms a purchase of one GoodItem. Once setGoodItem supplies the item, the next Update fills
 * the icon and labels from its price and amount; payClick forwards the item to mTaget's
 * goPayDuanDai handler, then closes the dialog.
 */
using UnityEngine;

public class PayDuanDaiDialog : MonoBehaviour
{

	public GameObject  content;
	public GameObject  okLabel;
	public GameObject  btmLabel;
	public GameObject  icon;
	public GameObject mTaget;
	
	private GoodItem mGoodItem;
	
	public void setGoodItem(GoodItem p){
		mGoodItem = p;
	}
	
	public void setTaget(GameObject p){
		mTaget = p;
	}
	
	private bool mUpdate = true;
	
	// Use this for initialization
	void Start ()
	{	
	}

	// Update is called once per frame
	void Update ()
	{
		if(mUpdate && mGoodItem!=null){
			initUi ();
			mUpdate = false;
		}
	}
	
	private void initUi(){
		ImageCache.get(gameObject,mGoodItem.iconUrl,((txtr,tag)=>{
			if(txtr != null){
				NGUIUtil.setTextureContentWithPixelPerfect(icon,txtr);
			}
		}));
	
		
		// Price is formatted with one decimal place, so a price of 6 shows as 6.0.
		NGUIUtil.setLblContent(okLabel,"确定话费支付"+mGoodItem.price.Value.ToString("f1")+"元购买"+mGoodItem.good.Value+"钻石");
		NGUIUtil.setLblContent(btmLabel,"您将选择使用[天翼云桌面增值服务娃娃机]业务\n共需花费人民币"+mGoodItem.price.Value.ToString("f1")+"元。客服电话010-00000000");
	}
	
	void payClick(){
		mTaget.SendMessage("goPayDuanDai",mGoodItem);
		doClose();
	}
	
	public void doClose(){
		ScenesManager2.dismissDialog();
	}
}

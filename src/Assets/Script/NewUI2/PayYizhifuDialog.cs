/*
 * Confirms a purchase of one GoodItem. The labels stay unfilled until setGoodItem supplies an
 * item, after which the next Update writes them once; payClick passes the item to mTaget's
 * goPayYiZhifu handler and dismisses the dialog.
 */
using UnityEngine;

public class PayYizhifuDialog : MonoBehaviour
{

	public GameObject  content;
	public GameObject  btmLabel;
	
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
		NGUIUtil.setLblContent(content,"确认支付"+mGoodItem.price.Value.ToString("f1")+"元购买"+mGoodItem.good.Value+"钻石");
		NGUIUtil.setLblContent(btmLabel,"您将选择使用[疯狂娃娃机]业务\n客服电话:010-00000000");
	}
	
	void payClick(){
		mTaget.SendMessage("goPayYiZhifu",mGoodItem);
		doClose();
	}
	
	public void doClose(){
		ScenesManager2.dismissDialog();
	}
}

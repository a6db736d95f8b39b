/*
 * Displays one ranking row. NewTop sets the user and rank before the row's first frame, Start
 * finds the child objects by name, and the first Update with a named user draws the row. Ranks 1
 * to 3 show a sprite named after the rank; higher ranks hide it.
 */
using UnityEngine;
public class NewTopItem : MonoBehaviour {

	//序号
	public GameObject sprite;
	public GameObject top;
	public GameObject bg;
	public GameObject name;
	public GameObject vip;
	public NewUserTop mUserTop;
	public int mIndex;
	private bool mUpdate = true;


	public void setIndex(int index){
		this.mIndex = index;
	}
	
	public void setUserTop(NewUserTop userTop){
		this.mUserTop = userTop;
	}

	void Start () {
		sprite= this.gameObject.transform.FindChild("sprite").gameObject;
		top= this.gameObject.transform.FindChild("top").gameObject;
		bg= this.gameObject.transform.FindChild("bg").gameObject;
		name= this.gameObject.transform.FindChild("name").gameObject;
		vip= this.gameObject.transform.FindChild("vip").gameObject;
	}

	void Update(){
		// Drawn once only; later changes to mUserTop are not shown.
		if(mUpdate && mUserTop != null && mUserTop.userName!=null){
			setContent();
			mUpdate = false;
		}

	}

	void setContent(){
		Debug.Log("index:"+mIndex);
		if(mIndex==1){
			NGUIUtil.setSpriteContent(sprite,"1");
			sprite.SetActiveRecursively(true);
		}

		if(mIndex==2)
		{
			NGUIUtil.setSpriteContent(sprite,"2");
			sprite.SetActiveRecursively(true);
		}

		if(mIndex==3)
		{
			NGUIUtil.setSpriteContent(sprite,"3");
			sprite.SetActiveRecursively(true);
		}

		if(mIndex>3){
			sprite.SetActiveRecursively(false);
		}

		NGUIUtil.setLblContent(name,mUserTop.userName+string.Empty);
		NGUIUtil.setLblContent(top,mIndex+string.Empty);
	}

}

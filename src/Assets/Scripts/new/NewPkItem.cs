/*
 * Fills one PK card from newPkCatcher in Start, so the catcher must be assigned before the first
 * frame; type 1 switches the background sprite.
 */
using UnityEngine;

public class NewPkItem : ScenesBase{
	
	public NewPkCatcher newPkCatcher;

	public GameObject money;
	public GameObject bg;
	public GameObject online;

	
	// Use this for initialization
	void Start () {
		if(newPkCatcher!=null){
			NGUIUtil.setLblContent(money,newPkCatcher.money+string.Empty);
			NGUIUtil.setLblContent(online,newPkCatcher.online+"人在线");
			if(newPkCatcher.type==1){
				NGUIUtil.setSpriteContent(bg,"gold");
			}
		}
	}	
}

/*
 * Fades the object's colour out and back in, one second each, by chaining TweenColor finish
 * callbacks. Once the object is seen inactive, mEnable stays false and no new fade starts.
 */
using UnityEngine;

public class Flicker : MonoBehaviour {
	
	void Start(){		
		if(gameObject.active){
			doFlickerOut();
		}
	}
	
	bool mEnable=true;
	
	void Update(){
		if(mEnable&&!gameObject.active){	
			mEnable=false;
		}
	}
	
	public void doFlickerIn(){
		if(mEnable){
			TweenColor tween=TweenColor.Begin(this.gameObject,1f,new Color(255,255,255,1));
			tween.eventReceiver=this.gameObject;
			tween.callWhenFinished="doFlickerOut";
		}
	}
	
	public void doFlickerOut(){
		if(mEnable){
			TweenColor tween=TweenColor.Begin(this.gameObject,1f,new Color(255,255,255,0));
			tween.eventReceiver=this.gameObject;
			tween.callWhenFinished="doFlickerIn";
		}
	}
}

/*
 * Handles what touches this object. A "Toy" is destroyed, and its held Toy is sent to receiver
 * through OnToyDropDetected. For a "ClawsParent", its child "claw" stops colliding with this
 * object. Anything else stops colliding with it.
 */
using UnityEngine;

public class ToyDropDetector:MonoBehaviour {	
	public GameObject receiver;

	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag=="Toy") {
			//得到娃娃
			ToyHolder itemHolder=collision.gameObject.GetComponent<ToyHolder>();
			
			//销毁娃娃
			Destroy(collision.gameObject);
			
			//告诉Catcher
			receiver.SendMessage("OnToyDropDetected",itemHolder.held);
		}
        else if (collision.gameObject.tag == "ClawsParent")
        {
            // If there is no child named "claw", nothing is ignored.
            Transform t = collision.gameObject.transform.FindChild("claw");
            if (t == null)
            {
                return;
            }
            GameObject obj = t.gameObject;
            //娃娃和爪子不再碰撞
            Physics.IgnoreCollision(this.gameObject.collider, obj.collider);           
        }else{
			Physics.IgnoreCollision(this.gameObject.collider,collision.gameObject.collider);
		}
	}
}

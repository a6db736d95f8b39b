/*
 * Forwards a received OnClick message to the onMessage callback, passing this GameObject.
 */
using UnityEngine;

public class MessageRouter : MonoBehaviour {
	public delegate void OnMessage(GameObject go);
	
	public string name;
	
	public OnMessage onMessage;
	
    void OnClick() {
		if (onMessage != null) {
			onMessage(this.gameObject);
		}
	}
}

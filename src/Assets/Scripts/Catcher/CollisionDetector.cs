/*
 * Sends a SendMessage call named message to reciever for each collision with an object tagged tag.
 */
using UnityEngine;

public class CollisionDetector : MonoBehaviour {
	public GameObject reciever;
	public string message;
    public string tag;
	
	void OnCollisionEnter(Collision collision)
	{
		if(reciever != null && message != null
            && collision.gameObject.tag == tag)
		{
			reciever.SendMessage(message);

		}
	}
}

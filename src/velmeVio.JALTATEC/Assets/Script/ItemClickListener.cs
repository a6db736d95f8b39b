/*
 * Forwards an item click to an optional listener delegate, passing this GameObject and its tag.
 */
using UnityEngine;

public class ItemClickListener : MonoBehaviour {

	public object tag;
	
	public delegate void ClickListener(GameObject go, object tag);

	public ClickListener listener;
	
    protected virtual void OnItemClicked() {
		if (listener != null)
		{
			listener(gameObject, tag);
		}
    }
}

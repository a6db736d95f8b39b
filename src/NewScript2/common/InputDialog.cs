/*
 * Shows a text-input dialog. show loads the prefab, fills its field and stores a callback; closing
 * passes the field's current text to that callback, then dismisses the dialog.
 */
using UnityEngine;

public class InputDialog2 : MonoBehaviour
{
	public GameObject mGOIpt;

	public delegate void onClose(string val);
	onClose mOnClose;

	public void setOnClose(onClose oc)
	{
		mOnClose = oc;
	}

	public void setContent(string content)
	{
		NGUIUtil.setIptContent (mGOIpt, content);
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void doClose()
	{
		string val = NGUIUtil.getInputValue (mGOIpt);
		if (mOnClose != null)
		{
			// The callback is optional; the dialog is dismissed either way.
			mOnClose (val);
		}
		ScenesManager2.dismissDialog ();
	}

	public static void show(string content, onClose oc)
	{
		GameObject prefab = GameObject.Instantiate (Resources.Load ("Prefab/NewUI2/InputDialog2")) as GameObject;
		if (prefab != null)
		{
			InputDialog2 id2 = prefab.GetComponent<InputDialog2>();
			id2.setContent(content);
			id2.setOnClose (oc);
			ScenesManager2.showDialog (prefab);
		}
	}
}

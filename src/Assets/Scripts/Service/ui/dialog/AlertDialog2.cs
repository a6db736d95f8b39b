/*
 * Shows a one-button alert from a prefab and reports the button or close tap to optional
 * callbacks. The static show methods instantiate a prefab, give it an icon, text and button
 * sprite, set the listeners and pass it to ScenesManager2. The text is applied on the next Update,
 * not at once, so it can be set before the object is active. Both buttons run their callback first
 * and then dismiss the dialog.
 */
using UnityEngine;

public class AlertDialog2 : MonoBehaviour
{
	public delegate void onClick();

	public delegate void onClose();

	public GameObject mGOSprtIcon;

	public GameObject mGOLblContent;

	public GameObject mGOBtn;

	private onClose mOnClose;

	private onClick mOnClick;

	private string mIcon;

	private string mContent;

	private string mBtnIcon;

	/// <summary>
	/// Starts true, so the first Update writes whatever icon, text and button values are held at
	/// that point.
	/// </summary>
	private bool mUpdate = true;

	public void setListener(onClick oc, onClose oc2)
	{
		mOnClick = oc;
		mOnClose = oc2;
	}

	private void Start()
	{
	}

	private void Update()
	{
		// The labels are rewritten only after a change, not every frame.
		if (mUpdate)
		{
			NGUIUtil.setSpriteContent(mGOSprtIcon, mIcon);
			NGUIUtil.setLblContent(mGOLblContent, mContent);
			NGUIUtil.setSpriteContent(mGOBtn, mBtnIcon);
			mUpdate = false;
		}
	}

	public void setIconAndContent(string icon, string content, string btnIcon)
	{
		mIcon = icon;
		mContent = content;
		mBtnIcon = btnIcon;
		mUpdate = true;
	}

	public void doClick()
	{
		// A null listener is allowed; the dialog is dismissed either way.
		if (mOnClick != null)
		{
			mOnClick();
		}
		ScenesManager2.dismissDialog();
	}

	public void doClose()
	{
		if (mOnClose != null)
		{
			mOnClose();
		}
		ScenesManager2.dismissDialog();
	}

	public static void show(string icon, string content, string btnIcon, onClick oc, onClose oc2 = null)
	{
		GameObject gameObject = Object.Instantiate(Resources.Load("Prefab/NewUI2/AlertDialog2")) as GameObject;
		// If the instantiated object is not a GameObject, nothing is shown and no callback is set.
		if (gameObject != null)
		{
			AlertDialog2 component = gameObject.GetComponent<AlertDialog2>();
			component.setIconAndContent(icon, content, btnIcon);
			component.setListener(oc, oc2);
			ScenesManager2.showDialog(gameObject, true);
		}
	}

	public static void showFirework(string icon, string content, string btnIcon, onClick oc, onClose oc2)
	{
		GameObject gameObject = Object.Instantiate(Resources.Load("Prefab/NewUI2/AlertDialogFirework")) as GameObject;
		if (gameObject != null)
		{
			AlertDialog2 component = gameObject.GetComponent<AlertDialog2>();
			component.setIconAndContent(icon, content, btnIcon);
			component.setListener(oc, oc2);
			ScenesManager2.showDialog(gameObject, true);
		}
	}

	public static void show(string icon, string content, string btnIcon, string name, onClick oc, onClose oc2)
	{
		GameObject gameObject = Object.Instantiate(Resources.Load("Prefab/NewUI2/AlertDialog2")) as GameObject;
		if (gameObject != null)
		{
			gameObject.name = name;
			AlertDialog2 component = gameObject.GetComponent<AlertDialog2>();
			component.setIconAndContent(icon, content, btnIcon);
			component.setListener(oc, oc2);
			ScenesManager2.showDialog(gameObject, true);
		}
	}

	/// <summary>
	/// This overload keeps the prefab's own icon and text and only sets the listeners.
	/// </summary>
	public static void show(string path, onClick oc, onClose oc2 = null)
	{
		GameObject gameObject = Object.Instantiate(Resources.Load(path)) as GameObject;
		if (gameObject != null)
		{
			AlertDialog2 component = gameObject.GetComponent<AlertDialog2>();
			component.setListener(oc, oc2);
			ScenesManager2.showDialog(gameObject, true);
		}
	}

	public static void showByPath(string path)
	{
		GameObject gameObject = Object.Instantiate(Resources.Load(path)) as GameObject;
		if (gameObject != null)
		{
			ScenesManager2.showDialog(gameObject, true);
		}
	}
}

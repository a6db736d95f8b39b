/*
 * Builds an alert from a prefab. alert stores a closure holding the message and the button sprite,
 * and OnStart applies it to the label and the OK button. The OK and close handlers each run their
 * optional callback and then hide the dialog.
 */
using UnityEngine;


/// <summary>
/// 系统提示框
/// </summary>
public class AlertDialog : ScenesBase
{
	public GameObject mLblContent;
	public GameObject mBtnOk;
	public GameObject mBtnClose;
	
	Init mInit;
	OnConfirm mOnConfirm;
	OnCancel mOnCancel;
	
	public override void OnStart ()
	{
		if (mInit != null)
		{
			mInit(mLblContent, mBtnOk); 
		}
	}
	
	public void onClick()
	{
		if (mOnConfirm != null)
		{
			mOnConfirm();
		}
		hideDialog();
	}
	
	public void onClose()
	{
		if (mOnCancel != null)
		{
			mOnCancel();
		}
		hideDialog();
	}

	public static void alert(string msg )
	{
		alert(msg,null,null,null,null);
	}
	
	public static void alert (string msg, string sprtName, string sprtNameDown, OnConfirm confirm, OnCancel cancel)
	{
		string path = "Prefab/NewUI/AlertDialog";
		GameObject go = Object.Instantiate(Resources.Load(path)) as GameObject;
		AlertDialog dialog = go.GetComponent<AlertDialog>();
		if (dialog != null)
		{
			dialog.mInit = delegate(GameObject lbl, GameObject btn) 
			{
				NGUIUtil.setLblContent(lbl, msg);
				// The button sprite changes only when both names are non-empty, and only sprtName
				// is applied.
				if (sprtName!=null && sprtName.Length > 0 && sprtNameDown != null && sprtNameDown.Length>0)
					NGUIUtil.setSpriteContent(btn, sprtName);
			};			
			
			dialog.mOnConfirm = confirm;
			dialog.mOnCancel = cancel;
		}

		// showDialog runs even when the prefab has no AlertDialog component, and in that case the
		// text stays unset.
		showDialog(go);
	}
	
	public delegate void OnConfirm();
	public delegate void OnCancel();
	
	/// <summary>
	/// 初始化提示信息
	/// </summary>
	 delegate void Init(GameObject lbl, GameObject btnOk);
	 
	 
}

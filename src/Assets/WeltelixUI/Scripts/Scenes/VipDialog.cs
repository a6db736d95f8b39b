/*
 * Dialog component whose only action closes the current dialog.
 */
using UnityEngine;



public class VipDialog : ScenesBase
{
 	public void doClose()
 	{
 		ScenesBase.hideDialog();  		
 	}
}

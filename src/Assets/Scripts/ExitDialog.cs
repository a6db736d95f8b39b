/*
 * Confirm quits the application; close only hides this dialog.
 */
using UnityEngine;

public class ExitDialog : ScenesBase
{
	
	public void doConfirm()
	{
		Application.Quit();
	}
	//执行关闭逻辑
	public void doClose()
	{
		hideDialog();
	}
	
}

/*
 * Shows the app version name in a label on start and, on close, hides this dialog and swaps in the
 * system settings dialog prefab.
 */
using UnityEngine;

public class AboutUs : ScenesBase
{
	//===================通过inspect 面板赋值的成员变量===============
	public GameObject mGOLblVersion;
	
	public override void OnStart()
	{
		NGUIUtil.setLblContent(mGOLblVersion, ""+Platform.App.getAppVersionName());
	}
	
	//执行关闭逻辑
	public void doClose()
	{
		hideDialog();
		GameObject dialog = GameObject.Instantiate(Resources.Load("Prefab/NewUI/SystemSetting")) as GameObject;
		ScenesManager.switchDialogItem(dialog);
	}
}

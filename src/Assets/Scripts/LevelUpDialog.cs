/*
 * Shows a level-up panel: showLevelUpDialog stores text and callback and activates the panel,
 * Update copies the text to the label once, and doConfirm runs the callback then hides the panel.
 */
using UnityEngine;

public class LevelUpDialog : MonoBehaviour
{
	public GameObject mPanelLevelUp;
	public GameObject mGOLblContent;
	public GameObject mGOBtnOK;
	
	public delegate void OnConfirmLevelUp();
	private OnConfirmLevelUp mOnConfirmLevelUp;
	
	private string mContent;
	/// <summary>
	/// Set by setContent so the next Update writes the label once.
	/// </summary>
	private bool mUpdate = true;

    /**新功能开启触发的窗口*/
	public void showLevelUpDialog(string cnt, OnConfirmLevelUp confirm)
	{	
		setContent(cnt);
		setOnConfirmLevelUp(confirm);
        /**显示对话窗口*/
		mPanelLevelUp.SetActiveRecursively(true);
	}
    /**设置委托对象*/
	public void setOnConfirmLevelUp(OnConfirmLevelUp confirm)
	{
		mOnConfirmLevelUp = confirm;
	}
	
	public void setContent(string cnt)
	{
		mContent = cnt;
		mUpdate = true;
	}
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (mUpdate) {
			NGUIUtil.setLblContent(mGOLblContent,mContent);
			mUpdate = false;
		}
	}
    /**新功能开启的窗口控制按钮*/
	public void doConfirm()
	{

		if (mOnConfirmLevelUp != null)
			mOnConfirmLevelUp();

		mPanelLevelUp.SetActiveRecursively(false);
        
		
	}
	
}

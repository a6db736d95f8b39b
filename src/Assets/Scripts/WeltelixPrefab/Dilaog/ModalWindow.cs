/*
 * This is an immediate-mode GUI overlay that redraws every frame once show has run. It draws a
 * full-screen box, then the caller's ViewBuilder in a band shifted 320 units down, and, when
 * modal, an invisible full-screen button that swallows leftover clicks. setViewBuilder must come
 * before show, which throws otherwise.
 */
using System;
using UnityEngine;

public class ModalWindow : MonoBehaviour{
	
	private bool mShow;
	
	/// <summary>
	/// 是否模态窗口, 禁用下方所有点击
	/// 点击十只响应第一个
	/// </summary>
	private bool mModal = true;
	
	//蒙版位置和大小
	private Rect mDisableRect = new Rect(0, 0, Constants.defaultWidth, 
									ScreenScale.getConvHeight());
	
	//弹出窗口的位置和大小
	private Rect mDisplayRect = new Rect(Constants.DialogMarginHorizontal, 
									Constants.DialogMarginVertical, 
									Constants.defaultWidth, 
									Constants.DialogHeight);
	private ViewBuilder mViewBuilder;
	private GUIStyle mBtnStyle;

	GUISkin mSkin;

	void Start() {
		mBtnStyle = new GUIStyle();
		mSkin = Resources.Load("Skins/mainMenuSkin") as GUISkin;
		OnStart();
	}
	
	void OnGUI() {
		GUI.matrix = ScreenScale.scaleMatrix();

		if(mShow && mViewBuilder != null){
			GUI.depth = 0;
			//大窗口绘制背景, 防止点击
			GUI.Box(mDisableRect, "", mSkin.box);
			
			//绘制操作窗口, 相对于大窗口做偏移量, 正好是小窗口的真实位置
			GUI.matrix = ScreenScale.translationScaleMatrix(
					new Vector3(mDisplayRect.x * ScreenScale.getGUIScaleCoefficientX(), 
								mDisplayRect.y * ScreenScale.getGUIScaleCoefficientY(), 0));
			if(mViewBuilder != null)
			mViewBuilder(this);
			GUI.matrix = ScreenScale.scaleMatrix();
			
			// The button is drawn after the content so the content's own controls take a click
			// first; any click still left hits this button and is used up.
			if(mModal && GUI.Button(mDisableRect, "", mBtnStyle)){
				Debug.Log("Click Blocked");
				Event.current.Use();
			} 	
		}
	}
	
	public void setViewBuilder(ViewBuilder builder){
		mViewBuilder = builder;
	}
	
	
	public void show(){
		show(true);
	}
	
	/// <summary>
	/// Only this component is destroyed; its GameObject stays.
	/// </summary>
	public void destory(){
		GameObject.Destroy(this);
	}
	
	public void show(bool isModal)
	{
		if(mViewBuilder == null){
			throw new System.ApplicationException("mViewBuilder can not be null,invoke setViewBuilder(ViewBuilder) ...");
		}
		
		mModal = isModal;
		mShow = true;
	}
	
	public virtual void OnStart()
	{
	}
	
	public void showProgressBar()
	{
		float mAngle = 50;
		Texture2D mTexture = TextureManager.LoadTexture("progress_bar", Constants.UI_TEXTURE_DIR + "Login/");
		setViewBuilder(delegate(ModalWindow wm) {
            // The angle grows by 50 degrees per second, so at Time.time 3.6 it is 180 degrees. It
            // turns around the screen's horizontal centre at a scaled height of 470.
            GUIUtility.RotateAroundPivot(mAngle * Time.time, new Vector2(Screen.width / 2, 470 * 
				ScreenScale.getGUIScaleCoefficientY()));
            GUI.DrawTexture(new Rect(170, 0, 300, 300), mTexture);
        });
		show();
	}
	
	public delegate void ViewBuilder(ModalWindow wm);	
}

/*
 * This is the base for dialog content. setTarget links it to its InternalDialog and registers
 * InternalOnClose as that dialog's close listener, and Unity's Start and Update are forwarded to
 * the overridable OnStart and OnUpdate.
 */
using UnityEngine;

/// <summary>
/// 所有弹出窗口继承此类
/// 用于保存Dialog对象, 处理窗口关闭事件
/// </summary>
public class DialogScripts : MonoBehaviour{
	private InternalDialog mTarget;
	
	public InternalDialog Target{
		get{ return mTarget;}
	}

	public void setTarget(InternalDialog target){
		mTarget = target;
		if(mTarget != null)
			mTarget.registCloseListener(InternalOnClose);
	}
	
	void Start () {
		OnStart();	
	}
	
	void Update () {
		OnUpdate();
	}
		
	public virtual void Close(){
		if(mTarget != null)
			mTarget.destory();
	}
	
	public bool InternalOnClose(InternalDialog dialog){
		return OnClose(dialog);
	}
	
	public virtual bool OnClose(InternalDialog dialog){
		return true;
	}
	
	public virtual void OnStart()
	{
	}
	
	public virtual void OnUpdate()
	{
	}
}

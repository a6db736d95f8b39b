/*
 * Hosts a dialog object: show() only records the content, parent and local pose, and the next
 * Update puts the content under the parent, copies the parent's layer and applies the pose once a
 * DialogScripts child is found. destory() asks the registered close listener, which may veto,
 * before doDestory() removes the content and this component.
 */
using System;
using UnityEngine;

public class InternalDialog:MonoBehaviour{
	private bool mShowing;
	private bool mPreClose;
	private Vector3 mPosition;
	private Quaternion mRotation;
	private GameObject mParent;
	private GameObject mContent;
	private OnCloseListener mOnClose;
	
	public bool Showing{
		get{return mShowing;}
	}
		
	public void show(GameObject parent, String prefab, 
			Vector3 position, Quaternion rotation, bool isModal){
		//动态生成Dialog
		GameObject pre = UnityEngine.Object.Instantiate(Resources.Load (prefab)) as GameObject;
		show(parent, pre, position, rotation, isModal);
	}
		
	public void show(GameObject parent, GameObject prefab, 
						Vector3 position, Quaternion rotation,
						bool isModal){
		mContent = prefab;
		mParent = parent;
		mPosition = position;
		mRotation = rotation;
		mShowing = true;
	}
	
	public void registCloseListener(OnCloseListener listener){
		mOnClose = listener;
	}
	private bool mUpdate = true;
	
	void Update () {
		if(mShowing && mUpdate){
			NGUIUtil.updateLayers(this.mContent, this.mParent.layer);
			mContent.transform.parent = mParent.transform;
			
			//设置Listener
			DialogScripts scripts = this.mContent.GetComponentInChildren<DialogScripts>();
			// Without a DialogScripts child, setup is retried every frame and any pending close is
			// never checked.
			if(scripts == null){
				return;
			}
			scripts.setTarget(this);
			mContent.transform.localPosition = mPosition;
			mContent.transform.localRotation = mRotation;
			mContent.transform.localScale = new Vector3(1, 1, 1);
			// Clearing mUpdate makes the attach and pose step run only once per dialog.
			mUpdate = false;
		}
		
		if(mPreClose){
			if(mOnClose != null){
				if(mOnClose(this)){
					doDestory();
				}else{
					// A false return from the listener vetoes the close; destory() must be called
					// again to retry.
					mPreClose = false;
					return;
				}
			}else{
				doDestory();
			}
		}
	}
	
	public void destory(){
		if(mOnClose != null){
			mPreClose = true;
		}else{
			doDestory();
		}
	}
	
	public void doDestory(){
		mShowing = false;
		mPreClose = false;
		try{
			this.mContent.transform.parent = null;
		}catch(Exception){
		}
		mOnClose = null;
		GameObject.Destroy(mContent);
		GameObject.Destroy(this);
	}
	
	public delegate bool OnCloseListener(InternalDialog dialog);
}

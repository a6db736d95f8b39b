/*
 * A static registry keeps dialogs keyed by host GameObject and then by an integer slot, with one
 * InternalDialog per slot. Every show overload goes through addDialog2Dic. That method adds an
 * InternalDialog component to the host and claims the slot, and the prefab, position, rotation and
 * modal flag are then passed to that component. destory and destoryAll call the component's
 * destory and free the slot, and a slot must be freed before it can show again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 自定义弹出窗口
/// 所有需要弹出的窗口都要实现DialogScripts, 管理窗口的生命周期, 
/// 并且将窗口显示的内容, prefab 格式放置Resources 目录下
/// </summary>
public class Dialog
{
	public object mPrefab;
	
	static Dictionary<GameObject, Dictionary<int, InternalDialog>> mDialogs = new Dictionary<GameObject, Dictionary<int, InternalDialog>>();
	GameObject mLastGO;

	public static bool show(GameObject go, int index, string prefab)
	{	
		return show(go, index, prefab, new Vector3(0, 0, 0), Quaternion.identity, true);
	}
	
	/// <summary>
	/// Defaults depend on the overload. This one uses slot 0 at (0, -255, -100), the slot overload
	/// uses the origin, and the GameObject-prefab overload uses (0, 0, -100). All of them are
	/// modal.
	/// </summary>
	public static bool show(GameObject go, string prefab)
	{	
		return show(go, 0, prefab, new Vector3(0, -255, -100), Quaternion.identity, true);
	}
	
	public static bool show(GameObject go, Vector3 pos, string prefab)
	{	
		return show(go, 0, prefab, pos, Quaternion.identity, true);
	}
	
	public static bool show(UnityEngine.GameObject go, UnityEngine.GameObject prefab)
	{	
		return show(go, 0, prefab, new Vector3(0, 0, -100), Quaternion.identity, true);
	}
	
	

	/// <summary>
	/// 显示弹窗
	/// </summary>
	/// <param name='go'>
	/// go cameara, 用于获取 InternalDialog
	/// </param>
	/// <param name='prefab'>
	/// prefab 路径, 该路径相对于Resource 目录
	/// </param>
	public static bool show(GameObject go, int index, string prefab, Vector3 position, 
		Quaternion rotation, bool isModal)
	{	
		InternalDialog dialog = addDialog2Dic(go, index);
		if(dialog != null){
			dialog.show(go, prefab, position, rotation, isModal);
			return true;
		}
		return false;
	}

	/// <summary>
	/// 添加弹出对话框, 如果index已经存在,不能显示, 返回null
	/// </summary>
	private static InternalDialog addDialog2Dic(GameObject go, int index){
		// This returns null when the slot is taken. A second show on slot 0 for the same host
		// therefore returns false until destory(go, 0) runs.
		InternalDialog dialog = go.AddComponent<InternalDialog>() as InternalDialog;
		
		Dictionary<int, InternalDialog> dialogs = null;
		if(!mDialogs.TryGetValue(go, out dialogs)){
			dialogs = new Dictionary<int, InternalDialog>();
			mDialogs.Add(go, dialogs);
		}
		
		if(dialogs.ContainsKey(index)){
			return null;
		}
		
		dialogs.Add(index, dialog);
		return dialog;
	}
	

	/// <summary>
	/// 显示弹窗
	/// </summary>
	/// <param name='go'>
	/// go cameara, 用于获取 InternalDialog
	/// </param>
	/// <param name='prefab'>
	/// prefab
	/// </param>
	public static bool show(GameObject go, int index, UnityEngine.GameObject prefab, Vector3 position, 
		Quaternion rotation, bool isModal)
	{
		InternalDialog dialog = addDialog2Dic(go, index);
		
		if(dialog != null){
			dialog.show(go, prefab, position, rotation, isModal);
			return true;
		}
		return false;
	}
	
	public static void destory(GameObject go)
	{
		destory(go, 0);
	}
	
	public static void destory(GameObject go, int index)
	{
		if(mDialogs == null || mDialogs.Count <= 0 || go == null)return;
		
		Dictionary<int, InternalDialog> dialogs = null;
		
		if(mDialogs.TryGetValue(go, out dialogs)){
			InternalDialog dialog = null;
			
			if(dialogs != null && dialogs.TryGetValue(index, out dialog)){
				// The slot is removed in finally, so it is freed even if the dialog's destory
				// throws.
				try{
					dialog.destory();
				}finally{
					dialogs.Remove(index);
				}
			}
		}
	}
	
	public static void destoryAll(GameObject go)
	{
		if(mDialogs == null || mDialogs.Count <= 0)return;
		
		Dictionary<int, InternalDialog> dialogs = null;
		if(mDialogs.TryGetValue(go, out dialogs)){
			// The host's entry is removed in finally, even when a destory call in the loop throws.
			try{
				foreach(KeyValuePair<int, InternalDialog> pair in dialogs){
					pair.Value.destory();
				}
				dialogs.Clear();
			}finally{
				mDialogs.Remove(go);
			}
		}
	}

	public static void showLoadingProgress(GameObject go)
	{
		// This uses slot 0, the same slot as the plain show overloads, so it shows nothing when
		// another dialog holds that slot. destoryLoadingProgress frees slot 0 whatever it holds.
		Vector3 position = new Vector3(384, 512, 0);
		show(go, position, "Prefab/NewUI/Loading_Progress");
	}
	
	public static void destoryLoadingProgress(GameObject go)
	{
		destory(go);
	}
}

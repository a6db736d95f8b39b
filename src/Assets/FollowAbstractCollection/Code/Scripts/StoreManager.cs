/*
 * Keeps a static cache of store goods and refreshes it asynchronously from the store API.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreManager {

	public delegate void setValue<T> (T t);

	public static List<GoodItem> mGoodList = null;

	public static void SetGoodList(List<GoodItem> list){
		mGoodList = list;
	}

	public static List<GoodItem> GetGoodList(){
		return mGoodList;
	}


	/// <summary>
	/// The cache is replaced and the optional callback invoked only when the response is non-empty
	/// and its code is 0; otherwise both are left untouched and the callback never runs.
	/// </summary>
	public static void updateGoodList(setValue <List <GoodItem>> set = null){
		WeltelixAPI.Store.getStores(new RPC.Callback(null, delegate(string res, System.Net.WebHeaderCollection headers){
			Debug.Log ("Store Manager updateGoodList:" + res);
			if(res != null && res.Length > 0){
				ResultTemplate<List<GoodItem>> rr = JsonUtil.DeserializeObject<ResultTemplate<List<GoodItem>>>(res);
				if(rr != null && rr.code == 0){
					List<GoodItem> lt = rr.data;
					SetGoodList(lt);
					if (set != null) {
						set(lt);
					}
				}
			}
		}, null, null));
	}
}

/*
 * Caches three leaderboards of NewUserTop entries, each fetched from WeltelixAPI.Top and stored by
 * its setter from inside the RPC callback. The getters never load anything. Each returns null
 * until its matching update has succeeded once.
 */
using UnityEngine;
using System.Collections.Generic;

public class TopManager {

	private static List<NewUserTop> mToyList;
	private static List<NewUserTop> mGoldList = null;
	private static List <NewUserTop> mExchangeList;




	/// <summary>
	/// Starts the exchange, gold and toy loads in that order. Each callback stores only its own
	/// list, so the three can finish independently.
	/// </summary>
	public static void updateTopAll(){
		updateExchangeList();
		updateGoldList();
		updateToyTop();
	}

	public static List<NewUserTop> getGoldList(){
		return mGoldList;
	}

	/// <summary>
	/// A null list does not clear the cache: it keeps the current list and requests a reload.
	/// setToyList and setExchangeList follow the same rule.
	/// </summary>
	public static void setGoldList(List<NewUserTop> list){
		if(list != null){
			mGoldList = list;
		}else{
			updateGoldList();
		}
	}

	public static void updateGoldList(){
		WeltelixAPI.Top.loadPayGoldTop(new RPC.Callback(null, delegate(string res, System.Net.WebHeaderCollection headers){
			Debug.Log("loadPayGoldTop:" + res);
			// Only a non-empty response with code 0 and non-null data updates the list, so
			// failures leave the old one in place.
			if(res != null && res.Length > 0){
				ResultTemplate<List<NewUserTop>> rr = JsonUtil.DeserializeObject<ResultTemplate<List<NewUserTop>>>(res);
				if(rr != null && rr.code == 0 && rr.data != null){
					setGoldList(rr.data);
				}
			}
		}, null, null));
	}

	/// <summary>
	/// Null until updateToyTop or updateTopAll has stored a list.
	/// </summary>
	public static List<NewUserTop> getToyList(){
		return mToyList;
	}

	public static void updateToyTop(){
		WeltelixAPI.Top.loadToyTop(new RPC.Callback(null, delegate(string res, System.Net.WebHeaderCollection headers){
			Debug.Log("updateToyTop:" + res);
			if(res != null && res.Length > 0){
				ResultTemplate<List<NewUserTop>> rr = JsonUtil.DeserializeObject<ResultTemplate<List<NewUserTop>>>(res);
				if(rr != null && rr.code == 0 && rr.data != null){
					setToyList(rr.data);
				}
			}
		}, null, null));
	}
	
	public static void setToyList(List<NewUserTop> list){
		if(list != null){
			mToyList = list;
		}else{
			updateToyTop();
		}
	}
	
	public static List<NewUserTop> getExchangeList(){
		return mExchangeList;
	}
	
	public static void setExchangeList(List<NewUserTop> list){
		if(list != null){
			mExchangeList = list;
		}else{
			updateExchangeList();
		}
	}
	
	public static void updateExchangeList(){
		// Same parse-and-store steps as updateGoldList, writing to the exchange list through
		// setExchangeList.
		WeltelixAPI.Top.loadRewardExchangeTop(new RPC.Callback(null, delegate(string res, System.Net.WebHeaderCollection headers){
			Debug.Log("loadRewardExchangeTop:" + res);
			if(res != null && res.Length > 0){
				ResultTemplate<List<NewUserTop>> rr = JsonUtil.DeserializeObject<ResultTemplate<List<NewUserTop>>>(res);
				if(rr != null && rr.code == 0 && rr.data != null){
					setExchangeList(rr.data);
				}
			}
		}, null, null));
	}
}

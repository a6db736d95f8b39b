/*
 * Keeps static state for a two-player PK match: the current room, the server's system config and
 * the list of catchers. It also offers helpers that judge readiness, winning and which player is
 * the local user. Players are told apart by comparing their Id with the id of UserManager's
 * current user. The config and catcher list load lazily from WeltelixAPI.PK, and each RPC callback
 * stores its parsed result through the matching setter.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PKManager
{
	// 系统配置
	private static SysConfig mSysConfig;

	// PK的房间
	private static PlayRoom mPlayRoom;

	// 夹子列表
	private static List<NewPkCatcher> pkCatcherList = null;

	/// <summary>
	/// getOtherPlayer and getSelfPlayer read this room, so it must be set first or they return
	/// null.
	/// </summary>
	public static void setPlayRoom(PlayRoom room){
		mPlayRoom = room;
	}

	public static PlayRoom getPlayRoom(){
		return mPlayRoom;
	}

	/// <summary>
	/// Left means the local user. True when the room is Playing, or when the status names the
	/// user's own slot: Ready1 with the user as Player1, or Ready2 with the user as Player2. For
	/// example, a user who is Player2 with status Ready1 gets false. A null room also gives false.
	/// </summary>
	public static bool isLeftReady(PlayRoom room){
		if(room != null){
			if(room.Status.Equals(PlayRoomStatus.Playing)){
				return true;
			}
			// The user id is read only after the Playing check, so a playing room answers without
			// touching the user.
			long id = UserManager.getUser().id.Value;
			if(room.Player1 != null){
				if(room.Player1.Id.Equals(id) && room.Status.Equals(PlayRoomStatus.Ready1)){
					return true;
				}
			}
			if(room.Player2 != null){
				if(room.Player2.Id.Equals(id) && room.Status.Equals(PlayRoomStatus.Ready2)){
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Right means the opponent: the same test with the slot match inverted, so Ready1 counts when
	/// Player1 is not the user. A user in neither slot sees any ready status with that player
	/// present as true.
	/// </summary>
	public static bool isRightReady(PlayRoom room){
		if(room != null){
			if(room.Status.Equals(PlayRoomStatus.Playing)){
				return true;
			}
			long id = UserManager.getUser().id.Value;
			if(room.Player1 != null){
				if(!room.Player1.Id.Equals(id) && room.Status.Equals(PlayRoomStatus.Ready1)){
					return true;
				}
			}
			if(room.Player2 != null){
				if(!room.Player2.Id.Equals(id) && room.Status.Equals(PlayRoomStatus.Ready2)){
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Same rule as the room overload, but it reads a ReadyResponse and takes the user id from the
	/// caller.
	/// </summary>
	public static bool isLeftReady(ReadyResponse resp, long id){
		if(resp != null){
			if(resp.Status.Equals(PlayRoomStatus.Playing)){
				return true;
			}
			if(resp.Player1 != null){
				if(resp.Player1.Id.Equals(id) && resp.Status.Equals(PlayRoomStatus.Ready1)){
					return true;
				}
			}
			if(resp.Player2 != null){
				if(resp.Player2.Id.Equals(id) && resp.Status.Equals(PlayRoomStatus.Ready2)){
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Mirror of isRightReady(PlayRoom) for a ReadyResponse and a caller-supplied id.
	/// </summary>
	public static bool isRightReady(ReadyResponse resp, long id){
		if(resp != null){
			if(resp.Status.Equals(PlayRoomStatus.Playing)){
				return true;
			}
			if(resp.Player1 != null){
				if(!resp.Player1.Id.Equals(id) && resp.Status.Equals(PlayRoomStatus.Ready1)){
					return true;
				}
			}
			if(resp.Player2 != null){
				if(!resp.Player2.Id.Equals(id) && resp.Status.Equals(PlayRoomStatus.Ready2)){
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first player whose Id differs from the user's, checking Player1 first. It
	/// returns null when no room is set or every present player is the user.
	/// </summary>
	public static Player getOtherPlayer(){
		long id = UserManager.getUser().id.Value;
		if(mPlayRoom != null){
			if(mPlayRoom.Player1 != null){
				if(!mPlayRoom.Player1.Id.Equals(id)){
					return mPlayRoom.Player1;
				}
			}
			if(mPlayRoom.Player2 != null){
				if(!mPlayRoom.Player2.Id.Equals(id)){
					return mPlayRoom.Player2;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the player whose Id matches the current user, checking Player1 first, or null. The
	/// Debug.Log lines trace which branch was reached.
	/// </summary>
	public static Player getSelfPlayer(){
		long id = UserManager.getUser().id.Value;
		Debug.Log("getSelfPlayer1");
		if(mPlayRoom != null){ 
			Debug.Log("getSelfPlayer2");
			if(mPlayRoom.Player1 != null){
				if(mPlayRoom.Player1.Id.Equals(id)){
					Debug.Log("getSelfPlayer3");
					return mPlayRoom.Player1;
				}
			}
			if(mPlayRoom.Player2 != null){
				if(mPlayRoom.Player2.Id.Equals(id)){
					Debug.Log("getSelfPlayer4");
					return mPlayRoom.Player2;
				}
			}
		}
		return null;
	}

	// PK 夹娃娃列表
	public static List<NewPkCatcher> getPKCatchers(){
		// A null list starts a load. The return value is whatever the field holds once
		// updatePKCatcher returns, so callers must handle null until the callback has stored the
		// list.
		if(pkCatcherList == null){
			updatePKCatcher();
		}
		return pkCatcherList;
	}
	
	/// <summary>
	/// Passing null clears the cached list and requests a fresh one rather than leaving it empty.
	/// </summary>
	public static void setPKCatchers(List<NewPkCatcher> catchers){
		if(catchers != null){
			pkCatcherList = catchers;
		}else{
			pkCatcherList = null;
			updatePKCatcher();
		}
	}

	public static void updatePKCatcher(){
		WeltelixAPI.PK.loadCatcher(new RPC.Callback(null, delegate(string res, System.Net.WebHeaderCollection headers){
			Debug.Log("loadCatcher  res:" + res);
			// Empty responses, non-zero codes and null data are ignored, so a failed load keeps
			// the previous list.
			if(res != null && res.Length > 0){
				ResultTemplate<List<NewPkCatcher>> rr = JsonUtil.DeserializeObject<ResultTemplate<List<NewPkCatcher>>>(res);
				if(rr != null && rr.code == 0 && rr.data != null){
					setPKCatchers(rr.data);
				}
			}
		}, null, null));
	}

	/// <summary>
	/// Same lazy pattern as getPKCatchers: a null config requests a load, and the value may still
	/// be null on this call.
	/// </summary>
	public static SysConfig getSysConfig(){
		if(mSysConfig == null){
			updateSysConfig();
		}
		return mSysConfig;
	}

	public static void setSysConfig(SysConfig sysConfig){
		mSysConfig = sysConfig;
	}

	public static void updateSysConfig(){
		WeltelixAPI.PK.getSysConfig(new RPC.Callback(null, delegate(string res, System.Net.WebHeaderCollection headers){
			Debug.Log("updateSysConfig  res:" + res);
			if(res != null && res.Length > 0){
				ResultTemplate<SysConfig> rr = JsonUtil.DeserializeObject<ResultTemplate<SysConfig>>(res);
				// On code 0 the config is replaced with data as given.
				if(rr.code == 0){
					SysConfig sr = rr.data;
					setSysConfig(sr);
				}
			}
		}, null, null));
	}

	/// <summary>
	/// True only when both players are present, one of them is the user, and the user's Score is
	/// strictly greater. A tie such as 5 to 5 returns false, and so does a missing opponent.
	/// </summary>
	public static bool isMeWin(PlayRoom room){
		if(room != null){
			long id = UserManager.getUser().id.Value;
			if(room.Player1 != null && room.Player2 != null){
				if(room.Player1.Id == id && room.Player1.Score > room.Player2.Score){
					return true;
				}
				if(room.Player2.Id == id && room.Player2.Score > room.Player1.Score){
					return true;
				}
			}
		}
		return false;
	}
}

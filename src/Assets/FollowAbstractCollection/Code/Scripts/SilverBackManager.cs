/*
 * Caches silver-back entries from the login constants and, after clearing earlier local
 * notifications, schedules one for each entry with notify set.
 */
using UnityEngine;
using System.Collections.Generic;
using static Platform;

public class SilverBackManager {

	public static List <SilverBack> mSilverBack;

	public static void setupSilverBack(LoginResult.ConstantsArgs args) {
		if (args != null) {
			mSilverBack = args.silverBack;
			setupNotification();
		}
	}

	private static void setupNotification() {
		if (mSilverBack != null) {
			
			// 清楚本地消息
			App.clearLocalNotifications(100);
			
			foreach (SilverBack sb in mSilverBack) {
				if(sb == null || !sb.notify){
					continue;
				}
				
				// For example, an entry whose interval is 3,600,000 is scheduled at now + 60,000 +
				// 3,600,000 ms, because the interval is added directly to the millisecond
				// timestamp.
				long currentMilis = TimeUtil.currentTimeMillis() + 60 * 1000;
				
				// 设置推送消息
				App.scheduleLocalNotification(1, currentMilis + sb.silverBackStartTimeInterval, 100, 1, "default", sb.copywriting);
			}
		}
	}

	/// <summary>
	/// Unlike the ConstantsArgs overload, this replaces the list without rescheduling
	/// notifications.
	/// </summary>
	public static void setupSilverBack(List <SilverBack> list) {
		mSilverBack = list;
	}

	public static List <SilverBack> getSilverBack() {
		return mSilverBack;
	}
}

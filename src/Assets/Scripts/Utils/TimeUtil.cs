/*
 * Millisecond time helpers counted from the Unix epoch in UTC: a current timestamp, a clock-style
 * duration string and a date string.
 */
using System.Text;
using System;

public class TimeUtil
{
	private static System.DateTime UTC_START = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);

	/// <summary>
	/// 获取系统的UTC时间
	/// </summary>
	/// <returns></returns>
	public static long currentTimeMillis() {
		return (long)(System.DateTime.UtcNow - UTC_START).TotalMilliseconds;
	}

	/// <summary>
	/// 格式化字符
	/// </summary>
	/// <returns>The formatted string.</returns>
	/// <param name="time">Time.</param>
	public static string toFormatStr(long time) {
		// Example: 3725000 ms gives "01:", then "02" from 125000, then "05" from 5000, so
		// "01:02:05". Under an hour, for example 45000, the hour part is dropped: "00:45".
		StringBuilder sb = new StringBuilder();
		
		// 小时 : 分钟 : 秒
		if (time >= 3600000) {
			sb.Append(innerFormatStr(time, 3600000)).Append(":");
			time = time % 3600000;
		}
		
		if (time >= 60000) {
			sb.Append(innerFormatStr(time, 60000));
			time = time % 60000;
		} else {
			sb.Append("00");
		}
		sb.Append(":");
		
		if(time >= 1000) {
			sb.Append(innerFormatStr(time, 1000));
		} else {
			sb.Append("00");
		}
		
		return sb.ToString();
	}
	
	/// <summary>
	/// 格式化字符
	/// </summary>
	/// <param name="time">Time.</param>
	/// <param name="mod">Mod.</param>
	private static string innerFormatStr(long time, long mod) {
		StringBuilder sb = new StringBuilder();
		long cu = time / mod;
		// Only one leading zero is added, so 100 hours prints as "100".
		if(cu < 10) {
			sb.Append("0");
		}
		sb.Append(cu);
		return sb.ToString();
	}
	
	public static string getTimeStrFromMillisesonds(long time) {		
		DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, 0,  System.DateTimeKind.Utc);
		DateTime dt = startTime.AddMilliseconds(time);

		// The result is the UTC calendar date, not local time.
		return string.Format("{0:yyyy-MM-dd}", dt);
	}
}

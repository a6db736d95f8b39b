using System.Text.RegularExpressions;
using System.Text;
using System;

class StringUtil
{
	private static Regex PATTERN_NICKNAME = new Regex("^[a-zA-Z0-9一-龥]{1}[a-zA-Z0-9一-龥]{1,10}$");
	private static Regex PATTERN_PHONE = new Regex("^1[3-9][0-9]{9}$");

	/// <summary>
	/// 判断字符串是否是一个可用的昵称
	/// <para>
	/// 换行符，制表符等无效，
	/// </para>
	/// </summary>
	/// <param name="s">昵称</param>
	/// <returns>True为可用，False为不可用</returns>
	public static bool isNickname(string s) {
		if (s == null) {
			return false;
		}
		
		// Bytes are counted under Encoding.Default, so how many Chinese characters fit depends on
		// the platform. "abc" is 3 bytes and fails, and the pattern also requires 2 to 11
		// characters.
		int c = Encoding.Default.GetByteCount(s);
		if (4 <= c && c <= 10) {
			return PATTERN_NICKNAME.IsMatch(s);
		}
		return false;
	}

	public static bool isPhoneNum(string s) {
		if (s == null) {
			return false;
		}
		
		return PATTERN_PHONE.IsMatch(s);
	}

	/// <summary>
	/// 判断一个字符串是否非空
	/// </summary>
	/// <returns><c>true</c> if the specified s is not null and not empty; otherwise, <c>false</c>.</returns>
	/// <param name="s">S.</param>
	public static bool isEmpty(String s)
	{
		return (s != null) && (s.Length > 0);
	}

	/// <summary>
	/// 是否包含字符
	/// </summary>
	/// <returns><c>true</c> if this instance has content the specified s; otherwise, <c>false</c>.</returns>
	/// <param name="s">S.</param>
	public static bool hasContent(String s)
	{
		if ((s == null) || (s.Length <= 0)) return false;
		return (s.Trim().Length > 0);
	}

	/// <summary>
	/// 缩略字符串
	/// </summary>
	/// <param name="str">待缩略的字符串</param>
	/// <param name="max">最大长度</param>
	/// <param name="ell">缩略的标记</param>
	public static String ellipsis(String str, int max, String ell)
	{
		if ((str == null) || (str.Length < max)) return str;
		// A string whose length equals max is still cut, so "abcde" with max 5 gets ell appended.
		return str.Substring(0, max) + ell;
	}
}

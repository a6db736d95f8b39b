/*
 * Runs a GET as a coroutine on host. The callback gets the text with a null error on success, or
 * null text with the error on failure.
 */
using UnityEngine;

using System;
using System.Collections;

public class HttpUtil {
	public delegate void OnComplete(string text, string error);

	public static string UrlEncode(string str) {
		if (str == null) {
			return null;
		}
		// A null input gives null; other input has its reserved characters percent-encoded.
		return Uri.EscapeDataString(str);
	}

	// 在host上用WWW发GET请求，完成后在主线程回调
	public static void get(MonoBehaviour host, string url, OnComplete cb) {
		host.StartCoroutine(doGet(url, cb));
	}

	private static IEnumerator doGet(string url, OnComplete cb) {
		WWW www = new WWW(url);
		yield return www;
		if (cb != null) {
			cb(www.error == null ? www.text : null, www.error);
		}
	}
}

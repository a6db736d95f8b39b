/*
 * Static helpers for arrays that accept null: an emptiness test, a membership test that uses
 * Equals, and string rendering that prints "null" for missing values.
 */
using UnityEngine;

public class  ArrayUtil {
	public static bool isEmpty<T>(T[] ts) {
		return ts == null || ts.Length <= 0;
	}
	
	public static bool contains<T>(T[] ts, T t) {
		if (ts == null || ts.Length <= 0) {
			return false;
		}
		// Null elements are skipped, so looking for null always returns false.
		foreach (T t0 in ts) {
			if (t0 == null) {
				continue;
			}
			if (t0.Equals(t)) {
				return true;
			}
		}
		return false;
	}

	public static string toString<T>(T t) {
		if (t == null) {
			return "null";
		} else {
			return t.ToString();
		}
	}

	public static string toString<T>(T[] ts) {
		if (ts == null) {
			return "null";
		}
		string result = "[";
		if (ts.Length > 0) {
			result += toString(ts[0]);
		}
		for (int i = 1; i < ts.Length; i++) {
			result = result + " ," + toString(ts[i]);
		}
		result += "]";
		return result;
	}
}

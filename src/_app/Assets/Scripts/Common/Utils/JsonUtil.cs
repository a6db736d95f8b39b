/*
 * Converts between JSON text and objects, logging any exception with Debug.Log instead of
 * throwing. Single objects go through JsonFx, while DeserializeArray parses with LitJson and sends
 * each non-primitive element back through DeserializeObject as its own JSON text.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class JsonUtil {
	public static T DeserializeObject<T>(String str) {
		try {
			if (str == null) {
				return default(T);
			}
			return JsonFx.Json.JsonReader.Deserialize<T>(str);
		} catch (Exception e) {
			Debug.Log(e);
			return default(T);
		}
	}

	public static String SerializeObject(object t) {
		try {
			return JsonFx.Json.JsonWriter.Serialize(t);
		} catch (Exception e) {
			Debug.Log(e);
			return null;
		}
	}

	/// <summary>
	/// Returns null for null input, a non-array root, or any exception, so one element failing a
	/// primitive cast discards the whole list.
	/// </summary>
	public static List<T> DeserializeArray<T>(String str) {
		try {
			if (str == null) {
				return null;
			}
			LitJson.JsonData root = LitJson.JsonMapper.ToObject(str);
			if (root == null || !root.IsArray) {
				return null;
			}

			List<T> al = new List<T>();
			Type type = typeof(T);
			if (type == typeof(System.String)) {
				for (int i = 0; i < root.Count; i++) {
					LitJson.JsonData str1 = root[i];
					T t = (T)(object)(string)str1; 
					al.Add(t);
				} 
			}else if (type == typeof(System.Boolean)) { 
				for (int i = 0; i < root.Count; i++) {
					LitJson.JsonData str1 = root[i];
					T t = (T)(object)(bool)str1;
					al.Add(t);
				} 
			}else if (type == typeof(System.Int16)) { 
				for (int i = 0; i < root.Count; i++) {
					LitJson.JsonData str1 = root[i];
					// Int16 is read through an int cast, then narrowed to short.
					T t = (T)(object)(short)(int)str1;
					al.Add(t);
				} 
			}else if (type == typeof(System.Int32)) { 
				for (int i = 0; i < root.Count; i++) {
					LitJson.JsonData str1 = root[i];
					T t = (T)(object)(int)str1;
					al.Add(t);
				} 
			}else if (type == typeof(System.Int64)) { 
				for (int i = 0; i < root.Count; i++) {
					LitJson.JsonData str1 = root[i];
					T t = (T)(object)(long)str1;
					al.Add(t);
				} 
			}else if (type == typeof(System.Double)) { 
				for (int i = 0; i < root.Count; i++) {
					LitJson.JsonData str1 = root[i];
					T t = (T)(object)(double)str1;
					al.Add(t);
				} 
			}else { 
				// An element that fails to parse here adds default(T) instead of ending the loop.
				for (int i = 0; i < root.Count; i++) { 
					al.Add(DeserializeObject<T>(root[i].ToJson()));
				}
			}
			return al;
		} catch (Exception e) {
			Debug.Log(e);
			return null;
		}
	}
}

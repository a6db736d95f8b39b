/*
 * These are static pass-throughs that send messages unchanged to Unity's Debug.Log, LogError and
 * LogWarning.
 */
using UnityEngine;

public class DDebug
 {	
    public static void Log(object msg)
     {
     	UnityEngine.Debug.Log(msg);
     }
	
	public static void LogError(object msg)
	{
     	UnityEngine.Debug.LogError(msg);
	}
	
	public static void LogWarning(object msg)
	{
     	UnityEngine.Debug.LogWarning(msg);
	}
}

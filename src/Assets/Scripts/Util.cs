/*
 * Static helpers for screen scaling, randomness, renderer sizes, loading prefabs from Resources,
 * and platform paths. Most methods are independent one-liners over Unity's Screen, Random,
 * Resources and Application APIs. GetRandomPointOnSphere builds on GetRadius, which builds on
 * GetHeight.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

public class Util : MonoBehaviour
{
	/// <summary>
	/// Scales against a 480-unit reference width: 48 dip on a 960-pixel-wide screen gives 96 px.
	/// </summary>
	public static float dipW2Px(float dip)
	{
		return (dip / 480.0f * Screen.width);
	}

	/// <summary>
	/// Same scaling against an 800-unit reference height.
	/// </summary>
	public static float dipH2Px(float dip)
	{
		return (dip / 800.0f * Screen.height);
	}

	public static Vector2 GetScreenDim()
	{
		return new Vector2((float)Screen.width, (float)Screen.height);
	}

	/// <summary>
	/// Unity's integer Range excludes max, so adding 1 makes it inclusive: (1, 6) yields 1 through
	/// 6.
	/// </summary>
	public static int GetRandomInt(int min, int max)
	{
		return UnityEngine.Random.Range(min, max + 1);
	}

	public static float GetRandomRange()
	{
		return UnityEngine.Random.Range(0.0f, 1.0f);
	}

	/// <summary>
	/// World-space axis-aligned renderer bounds, so rotation changes the result.
	/// </summary>
	public static float GetHeight(GameObject obj)
	{
		return obj.renderer.bounds.size.y;
	}

	public static float GetWidth(GameObject obj)
	{
		return obj.renderer.bounds.size.x;
	}

	public static float GetRadius(GameObject obj)
	{
		return GetHeight(obj) * 0.5f;
	}

	/// <summary>
	/// Random offsets in [-0.5, 0.5] are normalized into a direction, scaled by half the height and
	/// moved to the object's position, giving a point on its surface. If all three offsets are
	/// zero, Normalize leaves a zero vector and the center is returned.
	/// </summary>
	public static Vector3 GetRandomPointOnSphere(GameObject obj)
	{
		float radius  = GetRadius(obj);
		Vector3 point = new Vector3();
		point.x = (GetRandomRange() - 0.5f);
		point.y = (GetRandomRange() - 0.5f);
		point.z = (GetRandomRange() - 0.5f);
		point.Normalize();
		point *= radius;
		point += obj.transform.position;
		return point;
	}


	public static GameObject LoadPrefab(string path)
	{
		return Instantiate(Resources.Load(path)) as GameObject;
	}


	public static GameObject Prefab(string ps)
	{
		return Instantiate(Resources.Load("Prefab/" + ps)) as GameObject;
	}

	/// <summary>
	/// subDir is joined with no separator, so it must end in "/": ("Box", "UI/") loads
	/// "Prefab/UI/Box".
	/// </summary>
	public static GameObject Prefab(string ps, string subDir)
	{
		return Instantiate(Resources.Load("Prefab/" + subDir + ps)) as GameObject;
	}

	/// <summary>
	/// Must be run through StartCoroutine. yield return 0 waits one frame between destroying the
	/// old meshes and combining new ones.
	/// </summary>
	public static IEnumerator UpdateCombineChildren(GameObject obj)
	{
		obj.SendMessage("DestroyMeshes");
		yield return 0;
		obj.SendMessage("Combine");
	}

	public static float DistanceBetween(Vector3 pos0, Vector3 pos1)
	{
		Vector3 distance = pos1 - pos0;
		float powDistance = distance.x * distance.x + distance.y * distance.y + distance.z * distance.z;
		return Mathf.Pow(powDistance, 0.5f);
	}

	public static string getSystemExtraDir()
	{
		return Application.persistentDataPath;
	}

	public static long getCurrentTimeInMilliseconds()
	{
		return TimeUtil.currentTimeMillis();
	}

	/// <summary>
	/// Either dimension over 600 counts, so 800x480 is HD.
	/// </summary>
	public static bool IsHd()
	{
		return Screen.width > 600 || Screen.height > 600;
	}

	public static string GetTextureName(string textureName)
	{
		return IsHd() ? textureName + "-hd" : textureName;
	}

	/// <summary>
	/// Next(max) returns a value in [0, max), so rate 0.3 with max 100 is true for 30 of the 100
	/// keys. max 0 always gives false.
	/// </summary>
	public static bool RandomBool(double rate, int max)
	{
		System.Random ran = new System.Random();
		int RandKey = ran.Next(max);
		return RandKey < (rate * max);
	}
}

/*
 * Static helpers for toys in the machine. initToyObject gives a toy a Rigidbody with gravity and
 * the given mass, adds a BoxCollider when no collider exists, and scales it against a base size.
 * randomPosition samples points inside a box.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameUtil
{
	//娃娃模型的原始大小
	private const float TOY_SIZE = 10f;

	/// <summary>
	/// 初始化机器中的娃娃: 刚体, 碰撞体, 大小
	/// </summary>
	public static void initToyObject(GameObject go, float mass, float size)
	{
		Rigidbody rigidbody = go.GetComponent<Rigidbody>();
		if (rigidbody == null)
		{
			rigidbody = go.AddComponent<Rigidbody>();
		}
		rigidbody.mass = mass;
		rigidbody.useGravity = true;

		if (go.GetComponent<Collider>() == null)
		{
			go.AddComponent<BoxCollider>();
		}

		// This multiplies the current scale. A size of 5 halves it, and calling the method twice
		// compounds the change.
		go.transform.localScale = go.transform.localScale * (size / TOY_SIZE);
	}

	/// <summary>
	/// 在min和max之间随机取一个位置
	/// </summary>
	public static Vector3 randomPosition(Vector3 min, Vector3 max, Vector3 corner)
	{
		// With minDistance 0 every distance is at least 0, so the first sample is always returned.
		return randomPosition(null, min, max, corner, 0);
	}

	/// <summary>
	/// 在min和max之间随机取一个位置, 尽量离角落(出口)和最近放的位置minDistance以上
	/// </summary>
	public static Vector3 randomPosition(List<Vector3> positions, Vector3 min, Vector3 max, Vector3 corner, float minDistance)
	{
		Vector3 position = Vector3.zero;
		for (int i = 0; i < 10; i++)
		{
			position = new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), Random.Range(min.z, max.z));
			bool far = Vector3.Distance(position, corner) >= minDistance;
			if (positions != null)
			{
				foreach (Vector3 p in positions)
				{
					if (Vector3.Distance(position, p) < minDistance)
					{
						far = false;
						break;
					}
				}
			}
			if (far)
			{
				break;
			}
		}
		// If none of the ten samples is far enough, the last sample is returned anyway.
		return position;
	}
}

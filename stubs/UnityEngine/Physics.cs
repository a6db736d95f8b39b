// Stand-in for Unity's physics: colliders with bounds, rigidbodies that keep their settings, contacts when bounds overlap (UnityEngine)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		internal Rigidbody attachedRigidbody { get { return GetComponentUp<Rigidbody>(transform); } }
		static T GetComponentUp<T>(Transform t) where T : Component
		{
			for (; t != null; t = t.parent)
				foreach (Component c in t.gameObject.components)
					if (c is T && !c.destroyed) return (T)c;
			return null;
		}
		protected virtual Vector3 LocalSize { get { return Vector3.one; } }
		protected virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(LocalSize, transform.lossyScale);
				return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
		protected override Vector3 LocalSize { get { return size; } }
		protected override Vector3 LocalCenter { get { return center; } }
	}

	/// <summary>
	/// The empty body makes this collider's bounds the unit box of its transform, whereas Unity's
	/// mesh collider follows the bounds of its mesh.
	/// </summary>
	public class MeshCollider : Collider { }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

	/// <summary>
	/// Only holds its settings, and nothing in this stub moves the body, whereas Unity's physics
	/// applies velocity and gravity to it every step.
	/// </summary>
	public class Rigidbody : Component
	{
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }
	}

	/// <summary>
	/// Only stores force and torque, and nothing in this stub applies them, whereas Unity adds them
	/// to the rigidbody every physics step.
	/// </summary>
	public class ConstantForce : Behaviour
	{
		public Vector3 force { get; set; }
		public Vector3 relativeTorque { get; set; }
	}

	public class Collision
	{
		internal Collider mCollider;
		public Collider collider { get { return mCollider; } }
		public GameObject gameObject { get { return mCollider.gameObject; } }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static List<(Collider, Collider)> forced = new List<(Collider, Collider)>();

		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null) return;
			if (ignore) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }
			else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
		}

		internal static bool Ignored(Collider a, Collider b) { return ignored.Contains((a, b)); }
		internal static void Reset() { ignored.Clear(); touching.Clear(); forced.Clear(); }

		// a contact the physics engine decided (the console's collide): Enter now, Exit in the next step unless the bounds overlap
		internal static void Collide(Collider a, Collider b)
		{
			Contact(a, b, "Enter");
			forced.Add((a, b));
		}

		// contacts of this frame: pairs whose bounds overlap and that a rigidbody moves
		internal static void Step()
		{
			List<Collider> all = new List<Collider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Bounds> bounds = new List<Bounds>();
			foreach (GameObject go in Host.Objects())
				if (go.activeSelf)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled && !c.destroyed)
						{
							all.Add((Collider)c);
							bodies.Add(((Collider)c).attachedRigidbody);
						}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			if (bodies.Exists(r => r != null))
				foreach (Collider c in all) bounds.Add(c.bounds);
			for (int i = 0; i < bounds.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!Moved(a, bodies[i], b, bodies[j]) || ignored.Contains((a, b)) || !bounds[i].Intersects(bounds[j])) continue;
					now.Add((a, b));
				}
			foreach ((Collider, Collider) f in forced)
				if (!now.Contains(f) && !now.Contains((f.Item2, f.Item1))) touching.Add(f);
			forced.Clear();
			foreach ((Collider, Collider) p in now)
				Contact(p.Item1, p.Item2, touching.Contains(p) ? "Stay" : "Enter");
			foreach ((Collider, Collider) p in touching)
				if (!now.Contains(p) && p.Item1 && p.Item2) Contact(p.Item1, p.Item2, "Exit");
			touching = now;
		}

		static bool Moved(Collider a, Rigidbody ra, Collider b, Rigidbody rb)
		{
			if (ra == null && rb == null) return false;
			if (a.isTrigger || b.isTrigger) return ra != rb;
			return (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
		}

		static void Contact(Collider a, Collider b, string phase)
		{
			if (a.isTrigger || b.isTrigger)
			{
				Messages.Deliver(a.gameObject, "OnTrigger" + phase, b, true);
				Messages.Deliver(b.gameObject, "OnTrigger" + phase, a, true);
				return;
			}
			Messages.Deliver(a.gameObject, "OnCollision" + phase, new Collision { mCollider = b }, true);
			Messages.Deliver(b.gameObject, "OnCollision" + phase, new Collision { mCollider = a }, true);
		}
	}
}

// Stand-in for Unity's Transform: hierarchy, local/world position, rotation, scale (UnityEngine)
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform mParent;
		Vector3 mLocalPosition = Vector3.zero, mLocalScale = Vector3.one;
		Quaternion mLocalRotation = Quaternion.identity;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (mParent == (object)value) return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				// Unity 3: a new parent changes no object's active flag
				if (mParent != null) mParent.children.Remove(this);
				mParent = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = mParent != null ? mParent.lossyScale : Vector3.one;
				mLocalScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }
		// the hierarchy link without keeping world values (Instantiate, DestroyNow)
		internal void SetParentRaw(Transform value)
		{
			if (mParent != null) mParent.children.Remove(this);
			mParent = value;
			if (value != null) value.children.Add(this);
		}

		public Transform root { get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; } }
		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		// on a placeholder, a child asked by index that is not there is created as FindChild does
		public Transform GetChild(int index)
		{
			while (gameObject.placeholder && index >= children.Count) Placeholders.Child(this, "Child" + children.Count, null, true);
			return children[index];
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		/// <summary>
		/// On a placeholder, a missing path part is created in this stub rather than giving null as
		/// Unity does.
		/// </summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part && !c.destroyed) { next = c; break; }
				if (next == null)
				{
					if (!t.gameObject.placeholder) return null;
					next = Placeholders.Child(t, part, null, false);
				}
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

		internal Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(mLocalPosition, mLocalRotation, mLocalScale);
				return mParent != null ? mParent.localToWorldMatrix * m : m;
			}
		}
		public Vector3 position
		{
			get { return mParent != null ? mParent.TransformPoint(mLocalPosition) : mLocalPosition; }
			set { mLocalPosition = mParent != null ? mParent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return mParent != null ? mParent.rotation * mLocalRotation : mLocalRotation; }
			set { mLocalRotation = mParent != null ? Quaternion.Inverse(mParent.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		internal Vector3 lossyScale { get { return mParent != null ? Vector3.Scale(mParent.lossyScale, mLocalScale) : mLocalScale; } }

		internal Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = mParent != null ? mParent.InverseTransformPoint(p) : p;
			local = Quaternion.Inverse(mLocalRotation) * (local - mLocalPosition);
			return new Vector3(Div(local.x, mLocalScale.x), Div(local.y, mLocalScale.y), Div(local.z, mLocalScale.z));
		}
		public void Rotate(Vector3 euler) { mLocalRotation = mLocalRotation * Quaternion.Euler(euler); }
		// angle in radians
		public void RotateAroundLocal(Vector3 axis, float angle) { mLocalRotation = mLocalRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis); }
	}
}

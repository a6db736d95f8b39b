/*
 * Helpers for walking GameObject hierarchies and for running delayed calls on coroutines, plus two
 * small Rect adjusters. GetRoot climbs to a hierarchy's top, and GetSceneRoots uses it to keep
 * only top-level objects. Search, Visit and VisitScene then walk down from those roots
 * depth-first, parent before children. The DelayedCall overloads wrap a call and its arguments in
 * a closure and run it through the private Delayed coroutine on a caller-supplied MonoBehaviour.
 * No state is kept between calls.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

class UnityUtil
{
	/// <summary>
	/// Unlike System.Func, these delegates return nothing; they carry zero to five arguments into
	/// DelayedCall.
	/// </summary>
	public delegate void Func0();
	public delegate void Func1<T0>(T0 t0);
	public delegate void Func2<T0, T1>(T0 t0, T1 t1);
	public delegate void Func3<T0, T1, T2>(T0 t0, T1 t1, T2 t2);
	public delegate void Func4<T0, T1, T2, T3>(T0 t0, T1 t1, T2 t2, T3 t3);
	public delegate void Func5<T0, T1, T2, T3, T4>(T0 t0, T1 t1, T2 t2, T3 t3, T4 t4);

	/// <summary>
	/// Same signature as Visitor; Search uses a true result to pick the object to return, while
	/// Visit uses it to stop the walk.
	/// </summary>
	public delegate bool Searcher(GameObject go);
	public delegate bool Visitor(GameObject go);

	/// <summary>
	/// Climbs parent links until one is null; a top-level object returns itself.
	/// </summary>
	public static GameObject GetRoot(GameObject go)
	{
		if (go == null) {
			return null;
		}

		Transform trans    = go.GetComponent<Transform>();
		while (true) {
			if (trans.parent == null) {
				return trans.gameObject;
			}
			trans = trans.parent;
		}
	}

	public static Transform GetRoot(Transform trans)
	{
		if (trans == null) {
			return null;
		}

		Transform t = trans;
		while (true) {
			if (t.parent == null) {
				return t;
			}
			t = t.parent;
		}
	}

	public static GameObject[] GetSceneRoots()
	{
		// Only objects that are their own root are kept, so each hierarchy appears once; with A
		// parenting B, B's root is A, which differs from B, so B is skipped.
		Object[] allObjects = Object.FindSceneObjectsOfType(typeof(GameObject));
		if (allObjects == null) {
			return new GameObject[0];
		}

		List<GameObject> ret = new List<GameObject>();
		foreach (Object item in allObjects) {
			GameObject go = item as GameObject;
			if (go == null) {
				continue;
			}
			GameObject rootGO = GetRoot(go);
			if (rootGO != go) {
				continue;
			}
			ret.Add(go);
		}
		return ret.ToArray();
	}

	/// <summary>
	/// Pre-order depth-first search: the node is tested before its children, children in index
	/// order, and the first match anywhere wins; null if nothing matches or either input is null.
	/// </summary>
	public static GameObject Search(GameObject go, Searcher searcher)
	{
		if (go == null || searcher == null) {
			return null;
		}

		if (searcher(go)) {
			return go;
		}

		Transform goTrans = go.GetComponent<Transform>();
		if (goTrans == null) {
			return null;
		}

		for (int i = 0; i < goTrans.GetChildCount(); i++) {
			Transform childTrans = goTrans.GetChild(i);
			if (childTrans == null) {
				continue;
			}
			GameObject childrets = Search(childTrans.gameObject, searcher);
			if (childrets != null) {
				return childrets;
			}
		}

		return null;
	}

	/// <summary>
	/// Same traversal as Search, but returns whether the visitor asked to stop; a true from any
	/// node ends the whole walk at once.
	/// </summary>
	public static bool Visit(GameObject go, Visitor visitor)
	{
		if (go == null || visitor == null) {
			return false;
		}

		if (visitor(go)) {
			return true;
		}

		Transform goTrans = go.GetComponent<Transform>();
		if (goTrans == null) {
			return false;
		}

		for (int i = 0; i < goTrans.GetChildCount(); i++) {
			Transform childTrans = goTrans.GetChild(i);
			if (childTrans == null) {
				continue;
			}
			if (Visit(childTrans.gameObject, visitor)) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// A null visitor makes every Visit call return false, so the result is false.
	/// </summary>
	public static bool VisitScene(Visitor visitor)
	{
		GameObject[] roots = GetSceneRoots();
		foreach (GameObject go in roots) {
			if (Visit(go, visitor)) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Tests only the top-level objects, not their descendants.
	/// </summary>
	public static bool VisitSceneRoots(Visitor visitor)
	{
		GameObject[] roots = GetSceneRoots();
		foreach (GameObject go in roots) {
			if (visitor(go)) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Coroutine body that waits delay seconds of scaled game time, then invokes run.
	/// </summary>
	private class Delayed
	{
		public IEnumerator call(float delay, Func0 run)
		{
			yield return new WaitForSeconds(delay);
			run();
		}
	}

	/// <summary>
	/// The coroutine belongs to mb, so destroying mb or deactivating its GameObject stops it before
	/// func runs; the returned Coroutine can be passed to StopCoroutine to cancel. callback runs
	/// right after func, and is skipped if func throws.
	/// </summary>
	public static Coroutine DelayedCall(MonoBehaviour mb, float delay, Func0 func, Func0 callback = null)
	{
		Delayed h          = new Delayed();
		Coroutine routines = mb.StartCoroutine(h.call(delay, delegate() {
			func();
			if (callback != null) {
				callback();
			}
		}));
		return routines;
	}

	/// <summary>
	/// The arguments are captured when this is called, not when func runs; the remaining overloads
	/// repeat this pattern for more arguments.
	/// </summary>
	public static Coroutine DelayedCall<T0>(MonoBehaviour mb, float delay, Func1<T0> func, T0 t0, Func0 callback = null)
	{
		Delayed h          = new Delayed();
		Coroutine routines = mb.StartCoroutine(h.call(delay, delegate() {
			func(t0);
			if (callback != null) {
				callback();
			}
		}));
		return routines;
	}

	public static Coroutine DelayedCall<T0, T1>(MonoBehaviour mb, float delay, Func2<T0, T1> func, T0 t0, T1 t1, Func0 callback = null)
	{
		Delayed h          = new Delayed();
		Coroutine routines = mb.StartCoroutine(h.call(delay, delegate() {
			func(t0, t1);
			if (callback != null) {
				callback();
			}
		}));
		return routines;
	}

	public static Coroutine DelayedCall<T0, T1, T2>(MonoBehaviour mb, float delay, Func3<T0, T1, T2> func, T0 t0, T1 t1, T2 t2, Func0 callback = null)
	{
		Delayed h          = new Delayed();
		Coroutine routines = mb.StartCoroutine(h.call(delay, delegate() {
			func(t0, t1, t2);
			if (callback != null) {
				callback();
			}
		}));
		return routines;
	}

	public static Coroutine DelayedCall<T0, T1, T2, T3>(MonoBehaviour mb, float delay, Func4<T0, T1, T2, T3> func, T0 t0, T1 t1, T2 t2, T3 t3, Func0 callback = null)
	{
		Delayed h          = new Delayed();
		Coroutine routines = mb.StartCoroutine(h.call(delay, delegate() {
			func(t0, t1, t2, t3);
			if (callback != null) {
				callback();
			}
		}));
		return routines;
	}

	public static Coroutine DelayedCall<T0, T1, T2, T3, T4>(MonoBehaviour mb, float delay, Func5<T0, T1, T2, T3, T4> func, T0 t0, T1 t1, T2 t2, T3 t3, T4 t4, Func0 callback = null)
	{
		Delayed h          = new Delayed();
		Coroutine routines = mb.StartCoroutine(h.call(delay, delegate() {
			func(t0, t1, t2, t3, t4);
			if (callback != null) {
				callback();
			}
		}));
		return routines;
	}

	/// <summary>
	/// Wraps a single YieldInstruction in an iterator so StartCoroutine can run it.
	/// </summary>
	public static IEnumerator ToEnumerator(YieldInstruction y)
	{
		yield return y;
	}

	/// <summary>
	/// The returned Coroutine finishes when y does, so another coroutine can yield on it.
	/// </summary>
	public static Coroutine YieldCall(MonoBehaviour mb, YieldInstruction y)
	{
		return mb.StartCoroutine(ToEnumerator(y));
	}

	/// <summary>
	/// Moves each edge outward, so width grows by 2x and height by 2y; Rect(0,0,10,10) with x=2,
	/// y=1 becomes xMin -2, xMax 12, yMin -1, yMax 11. Negative values shrink it. ref is needed
	/// because Rect is a struct.
	/// </summary>
	public static void InflateRect(ref Rect rect, float x, float y)
	{
		rect.xMin -= x;
		rect.xMax += x;
		rect.yMin -= y;
		rect.yMax += y;
	}

	/// <summary>
	/// Shifting the center moves the rect while keeping its size.
	/// </summary>
	public static void OffsetRect(ref Rect rect, float x, float y)
	{
		rect.center += new Vector2(x, y);
	}
}

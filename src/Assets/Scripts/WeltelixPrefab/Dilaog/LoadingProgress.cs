/*
 * This adds nothing to DialogScripts; it keeps the no-op hooks and an OnClose that returns true.
 */
using UnityEngine;

public class LoadingProgress : DialogScripts{
}

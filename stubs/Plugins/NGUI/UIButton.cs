// Stand-in for NGUI's UIButton: marks a clickable widget (its hover/press tint has nothing to draw here)
using UnityEngine;

public class UIButton : MonoBehaviour
{
}

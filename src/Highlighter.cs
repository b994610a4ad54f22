using UnityEngine;

/// <summary>
/// The selection marker of the current target: a ring on the ground (this object) and a marker
/// above the unit's head (topTransform). GameUnit places both.
/// </summary>
public class Highlighter : MonoBehaviour
{
	public Transform topTransform;
}

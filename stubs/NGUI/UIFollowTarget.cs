// Stand-in for NGUI HUD Text's UIFollowTarget: keeps a widget over a 3D object; it holds that target.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
}

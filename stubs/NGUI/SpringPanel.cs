// Stand-in for NGUI's SpringPanel: springs a scrolled panel into place; the scripts only switch it on.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
}

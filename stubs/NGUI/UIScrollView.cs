// Stand-in for NGUI's UIScrollView: a scrolled area; the scripts only switch it on and off.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}

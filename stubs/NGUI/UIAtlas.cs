// Stand-in for NGUI's UIAtlas: a sprite atlas; the scripts only hold a reference to one.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

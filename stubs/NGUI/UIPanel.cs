// Stand-in for NGUI's UIPanel: the panel that draws the widgets under it; it holds their common alpha (0 to 1).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}

// Stand-in for NGUI's UIBasicSprite: the common part of UISprite and UITexture (the fill of a filled sprite).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

using UnityEngine;
using System;

/// <summary>
/// Sits beside a mob's Animator and turns the attack animation's event (PlayAnimation) into the
/// onPlayAnimation event that the motor shoots on.
/// </summary>
public class FXAnimator : MonoBehaviour
{
	public event Action onPlayAnimation;

	public void PlayAnimation()
	{
		if (onPlayAnimation != null)
		{
			onPlayAnimation();
		}
	}
}

using UnityEngine;

/// <summary>
/// Plays a unit's sounds by name ("Death", "PetSummon", "PlayerRespawn", "step1", "jump", ...) from
/// its clips, while sound is on.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
	public AudioSource audioSource;

	public AudioClip[] clips;

	public void Play(string clipName)
	{
		if (!enabled || !Settings.IsSound || audioSource == null || clips == null)
		{
			return;
		}
		for (int i = 0; i < clips.Length; i++)
		{
			if (clips[i] != null && clips[i].name == clipName)
			{
				audioSource.PlayOneShot(clips[i]);
				return;
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// The game's common sounds: level up, the end of a battle, and the weapons' sounds by
/// WeaponSoundType. Plays only while sound is on.
/// </summary>
public class AudioContainer : MonoBehaviour
{
	public static AudioContainer Instance;

	public AudioSource audioSource;

	public AudioClip levelUpSound;
	public AudioClip winInBattleSound;
	public AudioClip loseInBattleSound;
	public AudioClip timeOverInBattleSound;

	// Indexed by WeaponSoundType.
	public AudioClip[] weaponSounds;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void PlayLevelUpSound()
	{
		Play(levelUpSound, 1f);
	}

	public void PlayWinInBattle()
	{
		Play(winInBattleSound, 1f);
	}

	public void PlayLoseInBattle()
	{
		Play(loseInBattleSound, 1f);
	}

	public void PlayTimeOverInBattle()
	{
		Play(timeOverInBattleSound, 1f);
	}

	public void PlaySound(WeaponSoundType soundType, int volume)
	{
		if (weaponSounds != null && (int)soundType < weaponSounds.Length)
		{
			Play(weaponSounds[(int)soundType], volume);
		}
	}

	private void Play(AudioClip clip, float volume)
	{
		if (clip == null || audioSource == null || !Settings.IsSound)
		{
			return;
		}
		audioSource.PlayOneShot(clip, volume);
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's particle effects. An effect is the prefab "FX/&lt;EffectTypes name&gt;" (or the
/// one wired in effectPrefabs at the type's index), placed at a position and rotation, scaled by
/// size when it is above zero, and parented to the object of parentViewId when that is found.
/// PlayEffect returns an id for StopEffect; an effect other than Stun removes itself after lifeTime seconds.
/// </summary>
public class ManagerFX : MonoBehaviour
{
	public static ManagerFX instance;

	public GameObject[] effectPrefabs;
	public float lifeTime = 3f;

	private Dictionary<int, GameObject> playing = new Dictionary<int, GameObject>();
	private Dictionary<int, float> stopTimes = new Dictionary<int, float>();
	private int lastId;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void Update()
	{
		List<int> done = null;
		foreach (KeyValuePair<int, float> pair in stopTimes)
		{
			if (pair.Value <= Time.time)
			{
				if (done == null)
				{
					done = new List<int>();
				}
				done.Add(pair.Key);
			}
		}
		if (done != null)
		{
			for (int i = 0; i < done.Count; i++)
			{
				StopEffect(done[i]);
			}
		}
	}

	/// <summary>
	/// Plays an effect; returns its id, or -1 when the type has no prefab (None always).
	/// </summary>
	public int PlayEffect(EffectTypes type, Vector3 position, Vector3 eulerAngles = default(Vector3), float size = 0f, int parentViewId = -1)
	{
		GameObject prefab = GetPrefab(type);
		if (prefab == null)
		{
			return -1;
		}
		GameObject effect = Instantiate(prefab, position, Quaternion.Euler(eulerAngles)) as GameObject;
		if (size > 0f)
		{
			effect.transform.localScale = prefab.transform.localScale * size;
		}
		if (parentViewId >= 0)
		{
			PhotonView parentView = PhotonView.Find(parentViewId);
			if (parentView != null)
			{
				effect.transform.parent = parentView.transform;
			}
		}
		lastId++;
		playing[lastId] = effect;
		// A stun lasts until its owner stops it.
		if (type != EffectTypes.Stun)
		{
			stopTimes[lastId] = Time.time + lifeTime;
		}
		return lastId;
	}

	/// <summary>
	/// Removes a playing effect; unknown ids (and -1) are ignored.
	/// </summary>
	public void StopEffect(int id)
	{
		GameObject effect;
		if (playing.TryGetValue(id, out effect))
		{
			if (effect != null)
			{
				Destroy(effect);
			}
			playing.Remove(id);
		}
		stopTimes.Remove(id);
	}

	GameObject GetPrefab(EffectTypes type)
	{
		if (type == EffectTypes.None)
		{
			return null;
		}
		int index = (int)type;
		if (effectPrefabs != null && index < effectPrefabs.Length && effectPrefabs[index] != null)
		{
			return effectPrefabs[index];
		}
		return Resources.Load("FX/" + type.ToString()) as GameObject;
	}
}

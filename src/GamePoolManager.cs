using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named pools of reused objects. A pool keeps, for each prefab, its copies; a copy is taken with
/// GetGameObjectFromPool, shown with ActivateGameObject (which sends it "OnPoolActivate") and given
/// back with ReturnGameObjectToPool.
/// </summary>
public static class GamePoolManager
{
	private class PoolEntry
	{
		public GameObject prefab;
		public GamePoolSettings settings = new GamePoolSettings();
		public List<GameObject> free = new List<GameObject>();
		// Copies in use, oldest first.
		public List<GameObject> used = new List<GameObject>();
	}

	private static Dictionary<string, List<PoolEntry>> pools = new Dictionary<string, List<PoolEntry>>();

	private static Dictionary<GameObject, PoolEntry> owners = new Dictionary<GameObject, PoolEntry>();

	public static void CreatePool(string poolName)
	{
		if (!pools.ContainsKey(poolName))
		{
			pools.Add(poolName, new List<PoolEntry>());
		}
	}

	/// <summary>
	/// Destroys every pooled copy and forgets all pools.
	/// </summary>
	public static void ClearAll()
	{
		foreach (GameObject copy in owners.Keys)
		{
			if (copy != null)
			{
				Object.Destroy(copy);
			}
		}
		owners.Clear();
		pools.Clear();
	}

	public static bool ContainsGameObjectInPool(string poolName, GameObject prefab)
	{
		return FindEntry(poolName, prefab) != null;
	}

	/// <summary>
	/// Makes count copies of the prefab ready in the pool.
	/// </summary>
	public static void AddGameObjectToPool(string poolName, GameObject prefab, int count, GamePoolSettings settings)
	{
		PoolEntry entry = GetEntry(poolName, prefab);
		if (settings != null)
		{
			entry.settings = settings;
		}
		for (int i = 0; i < count; i++)
		{
			entry.free.Add(NewCopy(entry));
		}
	}

	/// <summary>
	/// A copy of the prefab, still inactive: a free one, a new one while the pool may grow, or with
	/// repeat the oldest one in use. Null when the pool is full.
	/// </summary>
	public static GameObject GetGameObjectFromPool(string poolName, GameObject prefab)
	{
		PoolEntry entry = GetEntry(poolName, prefab);
		GameObject copy = null;
		while (entry.free.Count > 0 && copy == null)
		{
			copy = entry.free[0];
			entry.free.RemoveAt(0);
		}
		if (copy == null)
		{
			entry.used.RemoveAll(o => o == null);
			if (entry.settings.maxCount <= 0 || entry.used.Count < entry.settings.maxCount)
			{
				copy = NewCopy(entry);
			}
			else if (entry.settings.repeat && entry.used.Count > 0)
			{
				copy = entry.used[0];
				entry.used.RemoveAt(0);
				copy.SetActive(false);
			}
			else
			{
				return null;
			}
		}
		entry.used.Add(copy);
		return copy;
	}

	public static void ActivateGameObject(GameObject gameObject)
	{
		gameObject.SetActive(true);
		gameObject.SendMessage("OnPoolActivate", SendMessageOptions.DontRequireReceiver);
	}

	public static bool ReturnGameObjectToPool(GameObject gameObject)
	{
		return ReturnGameObjectToPool(gameObject, true, false);
	}

	/// <summary>
	/// Hides the copy and makes it free again. An object no pool made is taken in only with
	/// addIfNotInPool (into a pool "Other"), otherwise destroyed with destroyIfNotInPool; the result
	/// tells whether the object is now in a pool.
	/// </summary>
	public static bool ReturnGameObjectToPool(GameObject gameObject, bool addIfNotInPool, bool destroyIfNotInPool)
	{
		if (gameObject == null)
		{
			return false;
		}
		PoolEntry entry;
		if (!owners.TryGetValue(gameObject, out entry))
		{
			if (!addIfNotInPool)
			{
				if (destroyIfNotInPool)
				{
					Object.Destroy(gameObject);
				}
				return false;
			}
			entry = GetEntry("Other", gameObject);
			owners[gameObject] = entry;
		}
		gameObject.SetActive(false);
		entry.used.Remove(gameObject);
		if (!entry.free.Contains(gameObject))
		{
			entry.free.Add(gameObject);
		}
		return true;
	}

	private static PoolEntry FindEntry(string poolName, GameObject prefab)
	{
		List<PoolEntry> pool;
		if (!pools.TryGetValue(poolName, out pool))
		{
			return null;
		}
		for (int i = 0; i < pool.Count; i++)
		{
			if (pool[i].prefab == prefab)
			{
				return pool[i];
			}
		}
		return null;
	}

	private static PoolEntry GetEntry(string poolName, GameObject prefab)
	{
		PoolEntry entry = FindEntry(poolName, prefab);
		if (entry == null)
		{
			CreatePool(poolName);
			entry = new PoolEntry();
			entry.prefab = prefab;
			pools[poolName].Add(entry);
		}
		return entry;
	}

	private static GameObject NewCopy(PoolEntry entry)
	{
		GameObject copy = Object.Instantiate(entry.prefab) as GameObject;
		copy.SetActive(false);
		owners[copy] = entry;
		return copy;
	}
}

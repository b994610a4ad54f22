using System;
using UnityEngine;

/// <summary>
/// Prefabs the shop needs in every scene, set on the ShopPreloader object.
/// </summary>
[Serializable]
public class LoadedObjects
{
	// The shop's item button; the menu fills the "ProductItemPool" pool with it.
	public GameObject productItemPrefab;
}

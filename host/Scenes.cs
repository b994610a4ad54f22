using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes and prefabs that the scripts load, as the game's scenes and Resources folder held them: just the objects
/// that the scripts read, with those fields set; a blank child object or widget stands for art.
/// </summary>
public static partial class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene(0, "Preloader", Preloader);
		EngineHost.RegisterScene(1, "Menu", Menu);
		EngineHost.RegisterScene(2, "Loading", Loading);
		RegisterLobby();
		RegisterShop();
		RegisterBank();
		RegisterRooms();
		RegisterMatch();
		RegisterPvE();
		RegisterTutorials();
		RegisterLeaderBoard();
	}

	// Each part of the game registers its own scenes and prefabs, in a file of its own.
	static partial void RegisterLobby();
	static partial void RegisterShop();
	static partial void RegisterBank();
	static partial void RegisterRooms();
	static partial void RegisterMatch();
	static partial void RegisterPvE();
	static partial void RegisterTutorials();
	static partial void RegisterLeaderBoard();

	/// <summary>Scene 0: the preloader and the shop's catalogue loader, which lives on through the game.</summary>
	static void Preloader()
	{
		Preloader preloader = Make<Preloader>("Preloader", null);
		Blank(preloader);
		Make<FlurryStart>("FlurryStart", null);
		Make<DevToDevStart>("DevToDevStart", null);
		ShopPreloader shop = Make<ShopPreloader>("ShopPreloader", null);
		shop.objects.productItemPrefab = Resources.Load(ShopTilePath) as GameObject;
		foreach (ShopItemTypes type in Enum.GetValues(typeof(ShopItemTypes)))
		{
			if (type != ShopItemTypes.All)
			{
				Make<CategoryPreloader>(type.ToString(), shop.transform).shopItemType = type;
			}
		}
	}

	/// <summary>Scene 2: the loading screen, whose LevelLoader loads the level asked for.</summary>
	static void Loading()
	{
		Blank(Make<LevelLoader>("LevelLoader", null));
	}

	/// <summary>A new object with the component, under the parent.</summary>
	public static T Make<T>(string name, Transform parent) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		return go.AddComponent<T>();
	}

	/// <summary>Fills the script's empty public widget and object fields with blank children named after the fields.</summary>
	public static T Blank<T>(T script) where T : Component
	{
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (field.GetValue(script) as UnityEngine.Object != null)
			{
				continue;
			}
			bool widget = typeof(UIWidget).IsAssignableFrom(field.FieldType) || typeof(UIPanel).IsAssignableFrom(field.FieldType)
				|| typeof(UIButton).IsAssignableFrom(field.FieldType) || typeof(UIGrid).IsAssignableFrom(field.FieldType);
			if (widget)
			{
				GameObject child = new GameObject(field.Name);
				child.transform.SetParent(script.transform, false);
				field.SetValue(script, child.AddComponent(field.FieldType));
			}
			else if (field.FieldType == typeof(GameObject))
			{
				GameObject child = new GameObject(field.Name);
				child.transform.SetParent(script.transform, false);
				field.SetValue(script, child);
			}
		}
		return script;
	}
}

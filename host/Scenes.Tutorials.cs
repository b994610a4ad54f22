using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterTutorials()
	{
		EngineHost.RegisterScene(8, "Tutorial", TrainingCamp);
		// The marker that stands on the checkpoint the player is sent to.
		EngineHost.NewPrefab("Tutorial/DestinationPoint");
		// The first PvE island (host/Scenes.PvE.cs) with its tutorial.
		EngineHost.RegisterScene(14, "PvEIsland", delegate
		{
			PvEIsland(14);
			PvETutorial(Object.FindObjectOfType<WindowManager>().GetComponentInChildren<GameWindow>(true));
		});
	}

	/// <summary>
	/// The menu guide (its frame, arrow, message and end button, over blank stand-ins of the buttons it points at), and the
	/// start window's parts it leads to: the pet shop's button, the name field, the single and adventure battle buttons (and the
	/// dungeon's beside them), and the training camp's button.
	/// </summary>
	static partial void MenuTutorial(Transform uiRoot)
	{
		TutorialMenu guide = Make<TutorialMenu>("TutorialMenu", uiRoot);
		Transform start = uiRoot.GetComponentInChildren<StartGameWindow>(true).transform;
		WindowShopCategory shop = uiRoot.GetComponentInChildren<WindowShopCategory>(true);
		MultiplayerController multiplayer = Object.FindObjectOfType<MultiplayerController>();

		guide.GridItem = Object.FindObjectOfType<ShopController>().itemLoader;
		guide.ScrollViewItem = guide.GridItem.gameObject.AddComponent<UIScrollView>();
		guide.BtnPet = TutorialButton(start, "BtnPet", null, null);
		guide.BtnPet.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate { shop.ShowCategory(ShopItemTypes.Pet); }));
		// The name field: the label the player types into, kept as the player's name.
		guide.LabelName = Make<UILabel>("LabelName", start);
		guide.LabelName.gameObject.AddComponent<BoxCollider>().size = new Vector3(200, 40, 0);
		UIInput name = guide.LabelName.gameObject.AddComponent<UIInput>();
		name.label = guide.LabelName;
		name.savedAs = "PlayerName";
		name.onSubmit.Add(new EventDelegate(guide, "Step_4_1"));
		guide.ContainerSingleBattle = TutorialButton(start, "BtnSingleBattle", multiplayer, "ConnectOffline").gameObject;
		guide.ContainerPVEBattle = TutorialButton(start, "BtnPvEBattle", multiplayer, "ConnectOfflinePvE").gameObject;
		TutorialButton(start, "BtnPvEDungeon", multiplayer, "ConnectOfflinePvEDungeon");
		guide.BattleButtonsBackSprite = Make<UISprite>("BattleButtonsBackSprite", start);
		TutorialButton(start, "BtnTraining", Object.FindObjectOfType<MainMenuController>(), "LoadTutorialGame");
		Blank(guide);
		// The guide's own button that ends it, shown with the guide.
		TutorialButton(guide.Container.transform, "BtnTutorFinished", guide, "TutorFinished");
		guide.Container.SetActive(false);
		guide.ContainerMessage.SetActive(false);
	}

	/// <summary>A button on the start window as the scene wires one: a sprite with a collider whose UIButton calls the handler.</summary>
	static UISprite TutorialButton(Transform parent, string name, MonoBehaviour target, string handler)
	{
		UISprite sprite = Make<UISprite>(name, parent);
		sprite.gameObject.AddComponent<BoxCollider>();
		UIButton button = sprite.gameObject.AddComponent<UIButton>();
		if (target != null)
		{
			button.onClick.Add(new EventDelegate(target, handler));
		}
		return sprite;
	}

	/// <summary>
	/// Map 8: the training camp, a battle map with its match (its HUD's buttons hidden until a step shows them), and the
	/// tutorial's controller with its message window, arrows and finger, its checkpoints, the jump platform and the bot's spawn.
	/// </summary>
	static void TrainingCamp()
	{
		BattleMap(8);
		GameWindow hud = Object.FindObjectOfType<WindowManager>().GetComponentInChildren<GameWindow>(true);
		GameTutorialController camp = Make<GameTutorialController>("GameTutorialController", hud.transform.parent);
		camp.tutorialWidget = Make<UIWidget>("tutorialWidget", camp.transform);
		camp.tutorialMessageLabel = Make<UILabel>("tutorialMessageLabel", camp.tutorialWidget.transform);
		camp.tutorialWidget.gameObject.SetActive(false);
		camp.buttonMenu = hud.btnMenu;
		camp.buttonMenu.GetComponent<BoxCollider>().enabled = false;
		camp.labelKillCount = hud.lbCountOurKill.gameObject;
		camp.petChangeWidget = hud.GetComponentInChildren<BtnEvents>(true).gameObject;
		camp.buttonJump = hud.GetComponentInChildren<JumpButton>(true).gameObject;
		camp.buttonFire = hud.GetComponentInChildren<FireButton>(true).gameObject;
		camp.buttonPetAttack = hud.GetComponentInChildren<PetAttackButton>(true).gameObject;
		camp.scrollWeapon = hud.GetComponentInChildren<ScrollEvents>(true).gameObject;
		camp.joystickController = hud.GetComponentInChildren<JoystickController>(true).gameObject;
		Blank(camp);
		foreach (GameObject hidden in new[] { camp.petChangeWidget, camp.buttonFire, camp.buttonPetAttack, camp.arrow, camp.arrowRed, camp.finger })
		{
			hidden.SetActive(false);
		}
		camp.prefabDestinationPoint = Resources.Load("Tutorial/DestinationPoint") as GameObject;
		camp.botPrefab = Resources.Load(GameController.mainCharPrefabName) as GameObject;

		// The checkpoints ahead of the first resurrect point, the third on the jump platform, and the bots' spawn.
		Vector3[] points = { new Vector3(0, 0, 6), new Vector3(6, 0, 6), new Vector3(6, 2f, 12), new Vector3(6, 0, 20) };
		camp.destinationPoints = new DestinationPointCollider[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			DestinationPointCollider point = Make<DestinationPointCollider>("DestinationPoint" + i, null);
			point.OrderNumber = i;
			point.transform.position = points[i];
			BoxCollider box = point.gameObject.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = i == 2 ? new Vector3(1.6f, 1, 1.6f) : new Vector3(2, 2, 2);
			point.gameObject.SetActive(false);
			camp.destinationPoints[i] = point;
		}
		GameObject platform = new GameObject("JumpPlatform");
		platform.transform.position = new Vector3(6, 0.5f, 12);
		platform.AddComponent<BoxCollider>().size = new Vector3(2, 1, 2);
	}

	/// <summary>
	/// The first island's tutorial (called by the island's scene): its controller with its message window and arrows, over the
	/// HUD's quick items' scroll and menu button.
	/// </summary>
	static void PvETutorial(GameWindow hud)
	{
		GamePvETutorialController tutorial = Make<GamePvETutorialController>("GamePvETutorialController", hud.transform.parent);
		tutorial.tutorialWidget = Make<UIWidget>("tutorialWidget", tutorial.transform);
		tutorial.tutorialMessageLabel = Make<UILabel>("tutorialMessageLabel", tutorial.tutorialWidget.transform);
		tutorial.tutorialWidget.gameObject.SetActive(false);
		tutorial.scrollQuickItems = hud.scrollQuickItems.GetComponent<ScrollQuickItemsEvents>();
		tutorial.buttonMenu = hud.btnMenu;
		Blank(tutorial);
		tutorial.arrow.SetActive(false);
		tutorial.arrowRed.SetActive(false);
	}
}

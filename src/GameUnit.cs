/*
 * Bundles one player, mob or pet object with the components other code needs, caching them once in
 * the constructor. The constructor picks the player or mob component set by unit type. It also
 * links a pet to its owner through parentGameUnit and childGameUnit, makes sure the PhotonView has
 * a view id, and starts HUD registration. Highlighting drives the single highlighter owned by
 * GameController, through a coroutine that runs on the controller.
 */
using UnityEngine;
using System.Collections;

public class GameUnit
{
	public GameObject gameObject;
	public GameUnitType gameUnitType;
	public PhotonView photonView;

	public GameUnit parentGameUnit;
	public GameUnit childGameUnit;

	public GameUnitInfo gameUnitInfo;
	public DamageReciver damageReciver;

	public CharacterInputController characterInputController;
	public CharacterMotor characterMotor;
	public CharacterAnimation characterAnimation;
	public CharacterController characterController;

	public string offlineName;
	public int level = 1;

	public LootController lootController;

	public BaseMOBAI baseMOBAI;
	public BaseMOBMotor baseMOBMotor;
	public BaseMOBAnimation baseMOBAnimation;
	public NavMeshAgent navMeshAgent;

	public GameUnit(GameObject _gameObject, GameUnitType _gameUnitType, GameUnit parentGameUnit)
	{
		this.gameObject = _gameObject;
		this.gameUnitType = _gameUnitType;

		this.parentGameUnit = parentGameUnit;
		// A parent holds one child link, so a second child overwrites the first.
		if (parentGameUnit != null)
		{
			parentGameUnit.childGameUnit = this;
		}
		//
		if (_gameUnitType == GameUnitType.Player)
		{
			characterInputController = gameObject.GetComponent<CharacterInputController>();
			characterMotor = gameObject.GetComponent<CharacterMotor>();
			characterAnimation = gameObject.GetComponent<CharacterAnimation>();
			characterController = gameObject.GetComponent<CharacterController>();
			gameUnitInfo = gameObject.GetComponent<GameUnitInfo>();
			lootController = gameObject.GetComponent<LootController>();
			photonView = characterMotor.photonView;
		}
		else
		{
			baseMOBAI = gameObject.GetComponent<BaseMOBAI>();
			baseMOBMotor = gameObject.GetComponent<BaseMOBMotor>();
			baseMOBAnimation = gameObject.GetComponent<BaseMOBAnimation>();
			navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
			gameUnitInfo = gameObject.GetComponent<GameUnitInfo>();
			lootController = gameObject.GetComponent<LootController>();
			//
			gameUnitInfo.isBase = true;
			photonView = baseMOBMotor.photonView;
		}

		gameUnitInfo.gameUnit = this;


		//
		damageReciver = gameObject.GetComponent<DamageReciver>();

		// A view id of 0 means none has been assigned yet, so a fresh one is allocated.
		if (photonView.viewID == 0)
		{
			photonView.viewID = PhotonNetwork.AllocateViewID();
		}

		//player name
		gameUnitInfo.StartCoroutine(AddPlayerInfoAsync());
		//indicate our pet
		if (parentGameUnit != null && parentGameUnit == GameController.ourGameUnitPlayer && gameObject != parentGameUnit.gameObject)
		{
			GameObject highlightOurPet = UnityEngine.Object.Instantiate(GameController.instance.highlightOurPetPrefab) as GameObject;
			highlightOurPet.transform.parent = gameObject.transform;
			highlightOurPet.transform.localPosition = Vector3.zero;
			highlightOurPet.transform.localScale = Vector3.one;
			highlightOurPet.name = "HighlightOurPet";
		}
	}

	private bool isActiveHighlight;

	public void SetActiveHighlight(bool activeStatus)
	{//this method call from another gameunit(clone not work properly)
		// Activating again does nothing while a highlight is already running. Deactivating only
		// clears the flag; the coroutine hides the highlighter on its next frame.
		if (activeStatus)
		{
			if (!isActiveHighlight)
			{
				isActiveHighlight = true;
				CapsuleCollider capsule = gameObject.GetComponent<CapsuleCollider>();
				// Example: a capsule 2 units high gives an offset of 5, and no capsule gives 3.
				GameController.instance.StartCoroutine(HighlightObject(capsule != null ? capsule.height + 3f : 3f));
			}
		}
		else
		{
			isActiveHighlight = false;
		}
	}

	/// <summary>
	/// Each frame it places the highlighter just above the object. It then moves it to the nearest
	/// surface within 10 units below that is not tagged MobTransparent, with the top marker at the
	/// offset above the object.
	/// </summary>
	IEnumerator HighlightObject(float offset)
	{
		float offsetBackup = offset;
		while (isActiveHighlight && gameObject != null)
		{
			if (!GameController.instance.highlighter.gameObject.activeSelf)
			{
				GameController.instance.highlighter.gameObject.SetActive(true);
				// The top marker's local offset is set only when the highlighter is first shown.
				GameController.instance.highlighter.topTransform.localPosition = new Vector3(0, 0, -offsetBackup);

			}
			GameController.instance.highlighter.transform.position = gameObject.transform.position + new Vector3(0, 0.1f, 0);
			//
			Ray ray = new Ray(gameObject.transform.position + new Vector3(0, 0.1f, 0), Vector3.down);
			RaycastHit[] hits = Physics.RaycastAll(ray, 10f, RPG_Camera.instance.LayerCast);
			// RaycastAll gives its hits in no order: the nearest first.
			System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
			foreach (var hit in hits)
			{
				if (hit.collider.CompareTag("MobTransparent"))
				{
					continue;
				}
				else
				{
					GameController.instance.highlighter.transform.position = hit.point + new Vector3(0, 0.1f, 0);
					GameController.instance.highlighter.topTransform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + offsetBackup, gameObject.transform.position.z);
					break;
				}
			}
			yield return null;
		}
		GameController.instance.highlighter.gameObject.SetActive(false);
	}

	/// <summary>
	/// Waits for WorldHUD to exist plus one more frame, then registers the unit. The health bar
	/// sprite is chosen by role: the other player, the local player, or anyone else.
	/// </summary>
	IEnumerator AddPlayerInfoAsync()
	{
		//load hpBar and stuff
		while (WorldHUD.instance == null)
		{
			yield return null;
		}
		yield return null;
		PlayerInfoHUD playerInfoHUD = WorldHUD.instance.AddPlayerInfo(this);
		if (GameController.anotherGameUnitPlayer == this)
		{
			playerInfoHUD.healthBar.spriteName = "healthBar_2";
		}
		else if (GameController.ourGameUnitPlayer == this)
		{
			playerInfoHUD.healthBar.spriteName = "healthBar_1";
		}
		else
		{
			playerInfoHUD.healthBar.spriteName = "healthbarEnemi";
		}
	}
}

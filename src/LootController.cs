/*
 * Keeps a unit's carried coins, crystals, exp and pet items in one LootContainer and keeps them in
 * step across Photon clients. Totals change through the Add methods, which send RPCs (or call the
 * RPC body directly offline). When the owner's unit reaches zero hit points, Update takes a
 * snapshot of the container, and DropLoot has the master client spawn a loot container in the
 * world holding that snapshot. The carried loot is then cleared on every client.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LootController : Photon.MonoBehaviour {
	public static LootController inst;

	public LootContainer container;
	public GameUnitInfo gameUnitInfo;

	public GameObject prefabLootContainer;

	void Awake() {
		container = new LootContainer();
	}

	IEnumerator Start() {

		while (GameController.ourGameUnitPlayer == null) {
			yield return null;
		}

		// Only the controller attached to our own player becomes the static instance; other units'
		// controllers never replace it.
		if (GameController.ourGameUnitPlayer.lootController == this) {
			inst = this;
		}
	}

	void Update() {

		if (!PhotonNetwork.offlineMode) {
			if (!photonView.isMine) {
				return;
			}
		}

		if (gameUnitInfo.hitPoints == 0) {

			if (container.coins > 0 ||
				container.petIdItemCollectList.Count > 0 ||
				container.crystals > 0) {

				if (gameUnitInfo.gameUnit.gameUnitType == GameUnitType.Player) {
					container.lootType = LootContainer.LootType.Backpack;
				} else {
					// Non-player units drop crystals only when crystals outnumber coins: 5 coins
					// and 8 crystals give Crystals, while 8 and 8 give Backpack.
					container.lootType = (container.coins < container.crystals) ? LootContainer.LootType.Crystals : LootContainer.LootType.Backpack;
				}

				// The data array is taken now, so after the one-second delay in DropLootWithDelay
				// the drop holds what was carried at death.
				StartCoroutine(DropLootWithDelay(this.transform.position, container.GetData()));

				// Clearing right after the snapshot stops the next frame, where hit points are
				// still zero, from scheduling a second drop of the same loot.
				container.Clear();
			}

		}

	}

	IEnumerator DropLootWithDelay(Vector3 point, object[] data) {
		yield return new WaitForSeconds(1f);

		if (gameUnitInfo.gameUnit.gameUnitType == GameUnitType.Pokemon) {
			Debug.LogError("pokemon ");
		}

		DropLoot(false, point, data);
	}

	/// <summary>
	/// Only the networked owner drops on destroy, with isNotify set; offline, nothing is dropped
	/// here.
	/// </summary>
	void OnDestroy() {
		if (!PhotonNetwork.offlineMode) {
			if (photonView.isMine) {
				DropLoot(true, this.transform.position, container.GetData());
			}
		}
	}

	/// <summary>
	/// With isNotify set online, the drop spawns locally and only on the master, with no RPC and no
	/// clearing. Without it, the RPC goes to everyone and DropLootRPC lets only the master spawn.
	/// </summary>
	public void DropLoot(bool isNotify, Vector3 point, object[] data) {
		if (!PhotonNetwork.offlineMode) {
			if (isNotify) {
				if (PhotonNetwork.isMasterClient) {
					DropLootRPC(isNotify, point, data);
				}
			} else {
				photonView.RPC("DropLootRPC", PhotonTargets.All, isNotify, point, data);
			}
		} else {
			DropLootRPC(isNotify, point, data);
		}
	}

	[RPC]
	void DropLootRPC(bool isNotify, Vector3 point, object[] data) {

		// Drops happen only in PvE mode, which MobSpawner.Start sets.
		if (GameController.instance == null || GameController.instance.gameMode != GameModes.PvE) {
			return;
		}

		// pun
		GameObject lootObject;

		if (!PhotonNetwork.offlineMode) {
			if (!PhotonNetwork.isMasterClient) {
				return;
			}

			// A scene object belongs to the room rather than to this player; the loot snapshot
			// rides along as instantiation data.
			lootObject = PhotonNetwork.InstantiateSceneObject("Prefabs/Loot/LootContainer", point + Vector3.up * 0f, Quaternion.identity, 0, data);
		} else {
			lootObject = GameObject.Instantiate(prefabLootContainer, point + Vector3.up * 0f, Quaternion.identity) as GameObject;

			LootContainerOnArena lootContainerOnArena = lootObject.GetComponent<LootContainerOnArena>();

			lootContainerOnArena.container = new LootContainer();
			lootContainerOnArena.container.SetData(data);
		}

		// clear loot
		if (!isNotify) {
			ClearLoot();

			// refresh moneyHUD
			LootWidget.inst.UpdateInfo();
		}
	}

	[RPC]
	public void AddLootRPC(object[] lootData) {
		if (!photonView.isMine) {
			return;
		}

		LootContainer lootContainer = new LootContainer();
		lootContainer.SetData(lootData);

		AddCoins(lootContainer.coins);
		AddExp(lootContainer.exp);
		AddCristals(lootContainer.crystals);

		for (int i = 0; i < lootContainer.petIdItemCollectList.Count; i++) {
			AddPetIdItem(lootContainer.petIdItemCollectList[i].petId, lootContainer.petIdItemCollectList[i].count, lootContainer.petIdItemCollectList[i].grade);
		}
	}

	public void AddExp(int exp) {
		if (!PhotonNetwork.offlineMode) {
			photonView.RPC("AddExpRPC", PhotonTargets.All, exp);
		} else {
			AddExpRPC(exp);
		}
	}

	[RPC]
	void AddExpRPC(int exp) {
		if (!photonView.isMine) {
			return;
		}

		container.exp += exp;

		LootWidget.inst.UpdateInfo();
	}

	public void AddCoins(int coins) {
		if (!PhotonNetwork.offlineMode) {
			// The new absolute total is sent buffered, so a client replaying the buffer ends on
			// the latest value; with 10 coins, adding 5 sends 15.
			photonView.RPC("SetCoinsRPC", PhotonTargets.AllBuffered, container.coins + coins);
		} else {
			SetCoinsRPC(container.coins + coins);
		}
	}

	[RPC]
	void SetCoinsRPC(int count) {
		StartCoroutine(SetCoinsWithDelay(count));
	}

	public void AddCristals(int crystals) {
		if (!PhotonNetwork.offlineMode) {
			photonView.RPC("SetCristalsRPC", PhotonTargets.AllBuffered, container.crystals + crystals);
		} else {
			SetCristalsRPC(container.crystals + crystals);
		}      
	}      

	[RPC]
	void SetCristalsRPC(int crystals) {
		container.crystals = crystals;
		LootWidget.inst.UpdateInfo();
	}

	IEnumerator SetCoinsWithDelay(int count) {
		// Waits one frame at a time until the container exists before setting the total.
		while (true) { if (container != null) { break; } yield return null; }

		container.coins = count;

		LootWidget.inst.UpdateInfo();
	}

	public void AddPetIdItem(string petId, int count, int level) {
		if (!PhotonNetwork.offlineMode) {
			photonView.RPC("AddPetIdItemRPC", PhotonTargets.AllBuffered, petId, count, level);
		} else {
			AddPetIdItemRPC(petId, count, level);
		}
	}

	[RPC]
	void AddPetIdItemRPC(string petId, int count, int level) {
		StartCoroutine(AddPetIdItemWithDelay(petId, count, level));
	}
	IEnumerator AddPetIdItemWithDelay(string petId, int count, int level) {
		while (true) { if (container != null) { break; } yield return null; }

		bool isExist = false;
		for (int i = 0; i < container.petIdItemCollectList.Count; i++) {
			// A match needs both pet id and grade: adding 2 of a pet at grade 1 to an existing 3
			// at grade 1 gives 5, while grade 2 starts a new record.
			if(container.petIdItemCollectList[i].petId == petId && container.petIdItemCollectList[i].grade == level) {
				isExist = true;
				container.petIdItemCollectList[i].count += count;
				break;
			}
		}

		if (!isExist) {
			container.petIdItemCollectList.Add(new PetLootRecord(petId, count, level));
		}

		LootWidget.inst.UpdateInfo();
	}

	public void ClearLoot() {
		// Clear for server immediately
		ClearLootRPC();

		// Clear other players
		if (!PhotonNetwork.offlineMode) {
			// Buffered, so clients that join later also replay the clear.
			photonView.RPC("ClearLootRPC", PhotonTargets.OthersBuffered);
		}
	}

	[RPC]
	void ClearLootRPC() {
		StartCoroutine(ClearLootWithDelay());
	}

	IEnumerator ClearLootWithDelay() {
		while (true) { if (container != null) { break; } yield return null; }

		container.Clear();

		LootWidget.inst.UpdateInfo();
	}

}

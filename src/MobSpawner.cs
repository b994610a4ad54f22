/*
 * Spawns at most one mob near this spawner while some player is in range, picking it by weight
 * from a list of unit settings. On the master client, or offline, Update checks a 30-second
 * cooldown and the nearest player's distance. InitRandom then picks a MobSpawnerUnit whose Init
 * places and configures the mob; offline the prefab loads asynchronously, and isLoading blocks
 * another spawn meanwhile. When every tracked player is beyond the larger despawn radius, the mob
 * is destroyed and the cooldown is reset so a new mob can spawn at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class MobSpawnerUnit {

	public string prefabMainPath;
	public float mainScale = 1f;

	public int mainAdditionalPowerLevel;

	public int gradeLevel;

	/// <summary>
	/// Relative chance of this unit in InitRandom; a unit with zero weight is never picked.
	/// </summary>
	public int weight = 100;

	public GameObject loading;

	public int levelOffset;
	public bool isAgressive;
	public float agroDistance;

	public int bonusExp;
	public int bonusCoins;
	public int bonusCrystals;

	/// <summary>
	/// Offline path: loads the prefab asynchronously, gives its PhotonView a newly allocated view
	/// id, applies the settings, and only then clears isLoading on the spawner.
	/// </summary>
	IEnumerator Loading(MobSpawner mobSpawner, Vector3 position) {

		ResourceRequest resLoad = Resources.LoadAsync(prefabMainPath);

		yield return resLoad;

		if (resLoad.isDone == true) {
			if (resLoad.asset != null) {
				mobSpawner.mainGO = GameObject.Instantiate(resLoad.asset, position, Quaternion.identity) as GameObject;


				mobSpawner.mainGO.GetComponent<PhotonView>().viewID = PhotonNetwork.AllocateViewID();
			} else {
				Debug.LogError("Failed to load resource" + " describing");
			}
		}

		if (mobSpawner.mainGO != null) {
			SetParams(mobSpawner);
		}

		mobSpawner.isLoading = false;
	}

	public void Init(MobSpawner mobSpawner) {

		mobSpawner.Clear();

		Vector3 point = mobSpawner.transform.position;

		// Casts downward for up to 50 units on the camera's cast layers, starting two units above
		// the spawner along its up axis. A terrain hit uses the terrain object's position, any
		// other hit uses the contact point, and a miss keeps the spawner's own position.
		Ray ray = new Ray(point + mobSpawner.transform.up * 2f, Vector3.down);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, 50f, RPG_Camera.instance.LayerCast)) {
			if (GameController.instanceTerrain != null && hit.collider.gameObject == GameController.instanceTerrain.gameObject) {
				point = hit.collider.gameObject.transform.position;
			} else {
				point = hit.point;
			}
		}

		// spawn
		if (PhotonNetwork.offlineMode) {
			mobSpawner.isLoading = true;

			mobSpawner.StartCoroutine(Loading(mobSpawner, point));
		} else {
			mobSpawner.mainGO = PhotonNetwork.Instantiate(prefabMainPath, point, Quaternion.identity, 0);

			SetParams(mobSpawner);
		}
	}

	void SetParams(MobSpawner mobSpawner) {
		// set params
		mobSpawner.mainGO.transform.localScale = mobSpawner.mainGO.transform.localScale * mainScale;

		BaseMOBMotor baseMOBMotor = mobSpawner.mainGO.GetComponent<BaseMOBMotor>();

		// The settings stack onto the prefab's values: scale multiplies, the start level is raised
		// by the additional power level, and the attack and destination distances grow with
		// mainScale.
		baseMOBMotor.startLevel += mainAdditionalPowerLevel;
		baseMOBMotor.gradeLevel = gradeLevel;
		baseMOBMotor.hudOffsetYForFlying = baseMOBMotor.hudOffsetYForFlying * mainScale;

		if (!PhotonNetwork.offlineMode) {
			// Scale and grade are sent buffered, so other clients, including later joiners, apply
			// the same scale and grade.
			baseMOBMotor.photonView.RPC("SetParamsForBoss", PhotonTargets.OthersBuffered, mainScale, gradeLevel);
		}

		PrimeBossMOBAI mobAI = mobSpawner.mainGO.GetComponent<PrimeBossMOBAI>();

		mobAI.wayPonits = mobSpawner.wayPoints;

		mobAI.isAgressive = isAgressive;
		mobAI.agroDistance = agroDistance;

		mobAI.myMobSpawner = mobSpawner;

		mobAI.spawnTimeMax = mobSpawner.timeOutOfControlZone;

		mobAI.XP_forKill = bonusExp;
		mobAI.coins_forKill = bonusCoins;
		mobAI.keyCount = bonusCrystals;

		mobAI.attackDist *= mainScale;
		mobAI.distanceToDestinationDefault *= mainScale;
	}

}

public class MobSpawner : MonoBehaviour {

	public List<MobSpawnerUnit> mobSpawnerList;

	public float controlRadius = 15f;

	public float timeOutOfControlZone = 10f;

	public Transform[] wayPoints;

	public float initRadius = 50f;

	public GameObject mainGO;

	public List<GameObject> monsterGOList;

	/// <summary>
	/// The cooldown is measured from this timestamp, which is in Time.time offline and in
	/// PhotonNetwork.time online.
	/// </summary>
	double lastMobTime;

	public float squaredControlRadius;

	float squaredInitRadius;

	/// <summary>
	/// The despawn threshold is 1.5 times the squared init radius; with initRadius 50 it is 3750,
	/// about 61 units.
	/// </summary>
	float squaredMaxRadus;

	int sumWeight;

	public bool isLoading;

	public static Vector2[] randomPos = new Vector2[] {
		new Vector2(-1f, -1f),
		new Vector2(0f, -1f),
		new Vector2(1f, -1f),
		new Vector2(-1f, 0f),
		new Vector2(1f, 0f),
		new Vector2(-1f, 1f),
		new Vector2(0f, 1f),
		new Vector2(1f, 1f),
	};

	void Start() {
		// Setting PvE here is what lets LootController drop loot.
		GameController.instance.gameMode = GameModes.PvE;

		squaredInitRadius = initRadius * initRadius;
		squaredMaxRadus = squaredInitRadius * 1.5f;

		// sumweight
		sumWeight = 0;
		for (int i = 0; i < mobSpawnerList.Count; i++) {
			sumWeight += mobSpawnerList[i].weight;
		}

		// lastMobTime
		if (PhotonNetwork.offlineMode) {
			// Setting the time 30 seconds back lets the first spawn happen as soon as a player is
			// in range.
			lastMobTime = Time.time - 30f;
		} else {
			lastMobTime = PhotonNetwork.time - 30d;
		}

		squaredControlRadius = controlRadius * controlRadius;
	}

	void Update() {

		if (sumWeight == 0 || GameController.ourGameUnitPlayer == null) {
			return;
		}

		if (!PhotonNetwork.offlineMode) {
			if (!PhotonNetwork.isMasterClient) {
				return;
			}
		}

		if (isCheckTime() && isCheckDistance()) {
			InitRandom();
		} else {
			// A despawn also sets the cooldown 30 seconds back, so a player who returns to range
			// gets a new mob at once.
			if (GetMaxRadius() > squaredMaxRadus && mainGO != null) {
				if (PhotonNetwork.offlineMode) {
					lastMobTime = Time.time - 30f;
				} else {
					lastMobTime = PhotonNetwork.time - 30d;
				}
				Clear();
			}
		}
	}


	bool isCheckDistance() {
		// A new mob is wanted only when none exists or is loading and some player is within the
		// init radius.
		if (mainGO == null && !isLoading) {
			return GetMinRadius() <= squaredInitRadius;
		}

		return false;
	}

	float GetMinRadius (){
		// Starts just above the threshold, so with no players the check fails. It returns as soon
		// as any distance falls within the threshold, so it tells whether someone is in range
		// rather than giving an exact minimum.
		float squaredMinRadius = squaredInitRadius + 10f;

		Transform tempMainGOTransform;

		if (mainGO != null) {
			tempMainGOTransform = mainGO.transform;
		} else {
			tempMainGOTransform = this.transform;
		}

		// Hero
		if (GameController.ourGameUnitPlayer != null && GameController.ourGameUnitPlayer.gameObject != null) {

			float tempSquredDistance = (tempMainGOTransform.position - GameController.ourGameUnitPlayer.gameObject.transform.position).sqrMagnitude;

			if (squaredMinRadius > tempSquredDistance) {
				squaredMinRadius = tempSquredDistance;
			}
		}

		if (squaredMinRadius <= squaredInitRadius) {
			return squaredMinRadius;
		}

		// ai
		if (GameController.enemyGameUnitPlayerList == null) {
			return squaredMinRadius;
		}

		for (int i = 0; i < GameController.enemyGameUnitPlayerList.Count; i++) {
			if (GameController.enemyGameUnitPlayerList[i] != null && GameController.enemyGameUnitPlayerList[i].gameObject != null) {
				float tempSquredDistance = (tempMainGOTransform.position - GameController.enemyGameUnitPlayerList[i].gameObject.transform.position).sqrMagnitude;

				if (squaredMinRadius > tempSquredDistance) {
					squaredMinRadius = tempSquredDistance;

					if (squaredMinRadius <= squaredInitRadius) {
						return squaredMinRadius;
					}
				}
			}
		}

		return squaredMinRadius;
	}

	float GetMaxRadius (){

		Transform tempMainGOTransform;

		if (mainGO != null) {
			tempMainGOTransform = mainGO.transform;
		} else {
			tempMainGOTransform = this.transform;
		}

		// Mirrors GetMinRadius: it starts just under the despawn threshold and keeps the largest
		// distance. The start value, 3740 for initRadius 50, already exceeds the squared init
		// radius of 2500, so it returns right after checking our player.
		float squaredMaxRadius = squaredMaxRadus - 10f;

		// Hero
		if (GameController.ourGameUnitPlayer != null && GameController.ourGameUnitPlayer.gameObject != null) {

			float tempSquredDistance = (tempMainGOTransform.position - GameController.ourGameUnitPlayer.gameObject.transform.position).sqrMagnitude;

			if (squaredMaxRadius < tempSquredDistance) {
				squaredMaxRadius = tempSquredDistance;
			}
		}

		if (squaredMaxRadius > squaredInitRadius) {
			return squaredMaxRadius;
		}

		// ai
		if (GameController.enemyGameUnitPlayerList == null) {
			return squaredMaxRadius;
		}

		for (int i = 0; i < GameController.enemyGameUnitPlayerList.Count; i++) {
			if (GameController.enemyGameUnitPlayerList[i] != null && GameController.enemyGameUnitPlayerList[i].gameObject != null) {
				float tempSquredDistance = (tempMainGOTransform.position - GameController.enemyGameUnitPlayerList[i].gameObject.transform.position).sqrMagnitude;

				if (squaredMaxRadius < tempSquredDistance) {
					squaredMaxRadius = tempSquredDistance;

					if (squaredMaxRadius > squaredInitRadius) {
						return squaredMaxRadius;
					}
				}
			}
		}

		return squaredMaxRadius;
	}


	bool isCheckTime() {

		// While a mob exists the timestamp keeps moving forward, so the 30 seconds count from the
		// moment it is gone.
		if (mainGO != null) {
			if (PhotonNetwork.offlineMode) {
				lastMobTime = Time.time;
			} else {
				lastMobTime = PhotonNetwork.time;
			}
		}

		if (PhotonNetwork.offlineMode) {
			return (Time.time - lastMobTime) > 30f;
		} else {
			return (PhotonNetwork.time - lastMobTime) > 30d;
		}
	}

	public void InitRandom() {

		if (sumWeight == 0) {
			return;
		}

		// With ints, Random.Range excludes the upper bound, so tempSum lies in 0..sumWeight-1.
		// With weights 100 and 50, a roll of 120 passes the first unit (leaving 20) and picks the
		// second, as every roll from 100 to 149 does.
		int tempSum = UnityEngine.Random.Range(0, sumWeight);

		for (int i = 0; i < mobSpawnerList.Count; i++) {
			if (tempSum >= mobSpawnerList[i].weight) {
				tempSum -= mobSpawnerList[i].weight;
			} else {
				mobSpawnerList[i].Init(this);
				break;
			}
		}

	}

	public void Clear() {
		// main go
		if (mainGO != null) {
			GameObject.Destroy(mainGO);
		}

		// list
		if (monsterGOList != null && monsterGOList.Count > 0) {
			for (int i = 0; i < monsterGOList.Count; i++) {
				if (monsterGOList[i] != null) {
					GameObject.Destroy(monsterGOList[i]);
				}
			}
			monsterGOList.Clear();
		}
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.green;
		for (int i = 0; i < wayPoints.Length; i++) {
			int next = i + 1;
			if (next >= wayPoints.Length) { next = 0; }

			Gizmos.DrawLine(wayPoints[i].position, wayPoints[next].position);

			// The cubes shrink along the route to show its direction: with four waypoints the
			// sizes run 0.5, 0.4, 0.3 and 0.2, and the last line closes the loop back to the first
			// waypoint.
			Gizmos.DrawCube(wayPoints[i].position, Vector3.one * (float)(wayPoints.Length - i + 1) / (wayPoints.Length + 1) * 0.5f);
		}

		Gizmos.color = new Color(1f, 0f, 0f, 0.3f);
		Gizmos.DrawSphere(this.transform.position, controlRadius);
	}
}

/*
 * Runs both a launcher and the projectile it fires. ShootTo either applies the ability straight
 * away or takes a projectile from the "Weapon" pool, places it, launches it and asks other clients
 * by RPC to launch their copy at the same target. Each frame, a launched projectile moves toward
 * its target object or point. When it comes within its sphere collider radius, it applies the
 * ability to one target or to every visible unit in radiusArea, then returns to the pool. The
 * projectile carries the attacker view ID in damageValue, along with the level and random values
 * that StartProjectile copies in.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// ShootToTarget spawns projectiles only for SendProjectile and applies the ability directly only
/// for ApplyOnMe; Update moves only launched ApplyOnMe weapons.
/// </summary>
public enum HowUseWeapon {
	ApplyOnMe, 
	SendProjectile, 
	Melee
}

/// <summary>
/// On arrival, Single goes through ApplyAbilityForTarget on objTarget, while AllInRadius goes
/// through DamageAllInRadius.
/// </summary>
public enum TypeCountTarget {
	Single, 
	AllInRadius
}

/// <summary>
/// None keeps its current forward heading, while ShootWithTracking turns toward the target every
/// frame; ShootToTarget spawns a projectile only for these two values.
/// </summary>
public enum TypeShootProjectile {
	None, 
	ShootWithTracking, 
	Throw
}

public enum TypeActivationDamage {
	ByOne, 
	ByRadius
}

public enum TypeMaleBot {
	God,
	Balanser,
	MaleMelee,
	MaleRange
}

/// <summary>
/// Update resolves arrival only for TrackUpdate and TrackUpdateAndTrigger; with other values the
/// projectile flies until its range runs out.
/// </summary>
public enum TypeTrackingProjectile {
	TrackRoot, 
	TrackUpdate, 
	TrackStart, 
	TrackUpdateAndTrigger
}

public class Weapon : Photon.MonoBehaviour {
	public WeaponSoundType weaponSound;
	public WeaponAnimation weaponAnimation;
	public Ability ability;
	
	public HowUseWeapon howUse;
	public TypeCountTarget countTarget;
	public TypeActivationDamage typeActivationDamage;
	public TypeShootProjectile typeShootProjectile;
	public TypeTrackingProjectile typeTrackingProjectile;
	
	
	/// <summary>
	/// Registered once in the "Weapon" pool by Start; each shot takes an instance from that pool.
	/// </summary>
	public Weapon weaponProjectilePref;
	/// <summary>
	/// Spawn pose for projectiles. CreateProjectile reads it without a null check, so a launcher
	/// needs it assigned.
	/// </summary>
	public Transform placeToRunDuplicate;  
	
	public float speedProjectile = 1;
	/// <summary>
	/// World units a projectile may travel before it returns itself to the pool.
	/// </summary>
	public float rangeProjectile = 20;
	/// <summary>
	/// Set by StartProjectile; Update moves and resolves the weapon only while this is true.
	/// </summary>
	public bool isLaunched;
	/// <summary>
	/// Added to the target object's height only; a point target is used as given.
	/// </summary>
	public float targetHeightOffset;
	/// <summary>
	/// When set, ApplyAbilityForTarget ignores everything except objTarget.
	/// </summary>
	public bool ignorePassedTarget = false;
	public bool isReady = true;
	private float distanceTravelled = 0;
	public GameObject objTarget;
	public Vector3 targetPos;
	public TypeMaleBot typeMaleBot = TypeMaleBot.God;  
	public float repeatTimeForThis = 1;
	/// <summary>
	/// Seconds copied into tempCooldown by StartCoolDown.
	/// </summary>
	public float cooldown = 1;
	/// <summary>
	/// Maximum distance for DamageAllInRadius, measured to the unit's capsule centre.
	/// </summary>
	public float radiusArea = 1;
	/// <summary>
	/// Means "no target point". ShootTo with an object passes it as the point, and Update drops a
	/// projectile that has neither an object nor a real point.
	/// </summary>
	public static Vector3 fullDef = new Vector3(0,1000,0);
	
	
	public LayerMask layerForRaycastAbilityTarget = 0;
	public LayerMask layerForRaycastAbilityTargetAlies = 0;
	private Weapon weaponProjectile;
	private SphereCollider colliderWeapon;
	/// <summary>
	/// Cached by ShootToTarget; Update returns the weapon to the pool once this unit's hitPoints
	/// reach zero.
	/// </summary>
	private GameUnitInfo tempInfo;
	private float tempCooldown = 0;
	
	public int baseDamage = 0;
	/// <summary>
	/// On a projectile, CreateProjectileRPC stores the attacker's view ID here, and Update passes
	/// it on as the attacker ID.
	/// </summary>
	public int damageValue = 0;
	/// <summary>
	/// Zero means unset; ShootToTarget adopts the incoming level and random value only while it is
	/// zero.
	/// </summary>
	public int indexAbilityLevel = 0;
	public int indicatorRandomDamage = 0;
	public int grade = 0;
	public int weaponID = 0;
	public float mobilityFactor = 1;
	public bool isWeaponByItSelf;
	public ShootTargetType shootTargetType;
	public Vector3 FXStartPos;
	
	public Transform skinStrickWeapon;
	public ParticleSystem particleOnStrick;
	public EffectTypes tempEffectStrick;
	
	private CharacterMotor characterMotor;
	
	/// <summary>
	/// When set, the child particle systems get their start rotation matched to the projectile's
	/// heading.
	/// </summary>
	public bool useTracker;
	private ParticleSystem[] tempParticles;
	public float strickCountdown;
	
	private bool hasFindCapsule;
	/// <summary>
	/// Played at the blast point by DamageAllInRadius.
	/// </summary>
	public EffectTypes effectAreaBoom = EffectTypes.StoneBoom;
	
	private void Start () {
		colliderWeapon = GetComponent<SphereCollider>();
		
		// A weapon owned by another client registers itself as curWeaponPlayer on its parent
		// motor.
		characterMotor = NGUITools.FindInParents<CharacterMotor>(transform);
		if(characterMotor != null && !photonView.isMine) {
			characterMotor.curWeaponPlayer = this;
		}
		
		if(Settings.versionLow) {
			MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer>(true);
			for(int i =0 ; i < mrs.Length;i++) {
				mrs[i].useLightProbes = false;
				mrs[i].castShadows = false;
				mrs[i].receiveShadows = false;
			}
		}
		
		// ContainsGameObjectInPool is checked first, so weapons sharing one prefab register it
		// only once.
		if(weaponProjectilePref!=null)
		if(GameController.instance != null)
		if(!GamePoolManager.ContainsGameObjectInPool("Weapon", weaponProjectilePref.gameObject)) {
			
			GamePoolManager.AddGameObjectToPool(
				"Weapon", 
				weaponProjectilePref.gameObject,
				1,
				new GamePoolSettings() {
					repeat = true, 
					maxCount = 2
				});
		}
	}
	
	/// <summary>
	/// Resets travel so a reused projectile starts counting its range from zero.
	/// </summary>
	private void OnPoolActivate() {
		distanceTravelled = 0;
	}
	
	private void Update () {
		strickCountdown-=Time.deltaTime;
		
		if(howUse == HowUseWeapon.ApplyOnMe) {
			if(isLaunched) {
				bool isDistanceNormal = false;
				
				// Neither an object nor a real point gives the projectile nothing to fly at.
				if(objTarget == null && targetPos == fullDef) {
					DestroyCurObj();
					return;
				}
				
				if(tempInfo != null)
				if(tempInfo.hitPoints <= 0) {
					DestroyCurObj();
					return;
				}
				
				Vector3 target = Vector3.zero;
				
				// An object target takes precedence over the point. With an offset of 1.5 and a
				// target at y 0, the aim is y 1.5.
				if(objTarget != null) {
					target = objTarget.transform.position; 
					target.y+=targetHeightOffset;
				} else {
					target = targetPos;
				}
				
				float distanceTarget = Vector3.Distance(transform.position, target);
				// Arrival means coming within the collider radius. With no SphereCollider,
				// isDistanceNormal is always true, so the weapon counts as arrived at once.
				if(colliderWeapon != null && distanceTarget > colliderWeapon.radius) {
					isDistanceNormal = false;
				} else {
					isDistanceNormal = true;
				}
				
				if(typeShootProjectile == TypeShootProjectile.None && !isDistanceNormal) {
					// The step is clamped to the remaining distance. At speed 10 and a delta of
					// 0.02 the step is 0.2, but with 0.1 left it moves only 0.1.
					float add = Mathf.Min(speedProjectile*Time.deltaTime, distanceTarget);
					transform.position += transform.forward*add;
					distanceTravelled+=add;
				}
				
				if(typeShootProjectile == TypeShootProjectile.ShootWithTracking && !isDistanceNormal) {
					float add = Mathf.Min(speedProjectile*Time.deltaTime, distanceTarget);
					// Re-aiming every frame lets the projectile follow a moving target.
					transform.LookAt(target);
					
					if(useTracker) {
						if(tempParticles == null) {
							if(GetComponentsInChildren<ParticleSystem>().Length>0) {
								tempParticles = GetComponentsInChildren<ParticleSystem>();
							}
						} else {
							foreach(ParticleSystem part in tempParticles) {
								part.startRotation = 0;
								// The start rotation is the yaw in radians; a yaw of 90 degrees
								// gives about 1.571.
								part.startRotation = transform.eulerAngles.y*Mathf.Deg2Rad;
								
							}
						}
					}
					
					transform.position += transform.forward*add;
					distanceTravelled+=add;
				}
				
				if(typeTrackingProjectile == TypeTrackingProjectile.TrackUpdate || typeTrackingProjectile == TypeTrackingProjectile.TrackUpdateAndTrigger) {
					if(isDistanceNormal) {
						
						if(countTarget == TypeCountTarget.Single) {
							
							// A Single projectile whose target object is gone is returned to the
							// pool.
							if(objTarget != null) {
								ApplyAbilityForTarget(objTarget, damageValue);
							} else {
								DestroyCurObj();
							}
						}
						if(countTarget == TypeCountTarget.AllInRadius) {
							// damageValue holds the attacker view ID here, so the attacker is
							// excluded from the blast.
							DamageAllInRadius(damageValue);
						} 
					} 
				}
				// Runs after the arrival check, so a projectile that never arrives is still
				// removed once its travel reaches the range.
				if(distanceTravelled >= rangeProjectile) {
					DestroyCurObj();	
				}
			} 
		} 
		
		// With a cooldown of 1 and a delta of 0.02, isReady becomes true about 51 frames after
		// StartCoolDown.
		if(!isReady) {
			if(tempCooldown > 0) {
				tempCooldown-=Time.deltaTime;
				isReady = false;
			} else {
				isReady = true;
			}
		}
	}
	
	public void PlaySoundEffect() {
		AudioContainer.Instance.PlaySound(weaponSound, 1);
	}
	
	public void ShowStrikeFX(Vector3 pointTarget) {
		// A zero point is treated as "no point", and only ApplyOnMe weapons show this effect.
		if(pointTarget == Vector3.zero) {
			return;
		}
		if(howUse != HowUseWeapon.ApplyOnMe) {
			return;
		}
		
		Vector3 pointParticle = skinStrickWeapon!=null ? skinStrickWeapon.position : transform.position;
		Vector3 raisedPointTarget = pointTarget + Vector3.up;
		
		// The effect plays halfway between the strike skin (or the weapon) and the target raised
		// by one unit. A weapon at (0,1,0) and a target at (4,0,0) place it at (2,1,0).
		ManagerFX.instance.PlayEffect(tempEffectStrick, (pointParticle+raisedPointTarget)*0.5f, Vector3.zero, 0f, -1);
	}
	
	[RPC]
	public void AddAsChildToParentWithID(int viewIDParent) {
		
		// Parenting by view ID happens only online; offline callers use AddAsChildToParentObj
		// directly.
		if(!PhotonNetwork.offlineMode) {
			PhotonView photonParent = PhotonView.Find(viewIDParent);
			
			if(photonParent != null) {
				AddAsChildToParentObj(photonParent.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Prefers BaseMOBMotor's weapon point and falls back to CharacterMotor's. If neither is found,
	/// the weapon stays where it is; otherwise it snaps to the point's origin and orientation.
	/// </summary>
	public void AddAsChildToParentObj(GameObject parentObj) {
		GameObject objWeaponPoint = null;
		if(objWeaponPoint == null) {
			if(parentObj.GetComponent<BaseMOBMotor>() != null) {
				objWeaponPoint = parentObj.GetComponent<BaseMOBMotor>().positionWeapon;
			}
		}
		if(objWeaponPoint == null) {
			if(parentObj.GetComponent<CharacterMotor>() != null) {
				objWeaponPoint = parentObj.GetComponent<CharacterMotor>().positionWeapon;
			}
		}
		
		if(objWeaponPoint != null) {
			transform.parent = objWeaponPoint.transform;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
		}
	}
	
	/// <summary>
	/// The point overload passes no object, and the object overload passes fullDef as the point, so
	/// exactly one target form is active.
	/// </summary>
	public void ShootTo(Vector3 target, int attackerViewId, int levelAbility, int randomValue, int forceValue) {
		ShootToTarget(null, target, attackerViewId, levelAbility, randomValue, forceValue);
	}
	
	public void ShootTo(GameObject target, int attackerViewId, int levelAbility, int randomValue, int forceValue) {
		ShootToTarget(target, fullDef, attackerViewId, levelAbility, randomValue, forceValue);
	}
	
	/// <summary>
	/// Update clears isReady once tempCooldown has counted down.
	/// </summary>
	public void StartCoolDown() {
		isReady = false;
		tempCooldown = cooldown;
		
		if(weaponAnimation != null) {
			weaponAnimation.Attack();
		}
	}
	
	private void ShootToTarget(GameObject target, Vector3 targetpos, int attackerViewId, int levelAbility, int randomValue, int forceValue) {
		if(particleOnStrick != null) {
			particleOnStrick.gameObject.SetActive(true);
			// Calling Stop before Play restarts the strike particles even if they are already
			// playing.
			particleOnStrick.Stop();
			particleOnStrick.Play();
		}
		
		// Only the first shot sets the level and random value; later shots keep them.
		if(indexAbilityLevel == 0) {
			indexAbilityLevel = levelAbility;
			indicatorRandomDamage = randomValue;
		}
		
		objTarget = target;
		targetPos = targetpos;
		
		if(objTarget != null) {
			tempInfo  = objTarget.GetComponent<GameUnitInfo>();
		}
		
		if(howUse == HowUseWeapon.SendProjectile) {
			PlaySoundEffect();
			
			if(weaponProjectilePref != null) {
				if(typeShootProjectile == TypeShootProjectile.ShootWithTracking || typeShootProjectile == TypeShootProjectile.None) {
					CreateProjectile(attackerViewId);
					// Uses the weaponProjectile that CreateProjectileRPC stored. forceValue is
					// added to the level, so level 2 with force 1 launches at 3.
					StartProjectile(weaponProjectile, objTarget, targetPos, indexAbilityLevel + forceValue, indicatorRandomDamage);
					
					// Other clients launch their copy toward the same target by view ID, or by
					// point when there is no object.
					if(objTarget != null) {
						StartShootOtherDuplicate(objTarget);
					} else {
						StartShootOtherDuplicate(targetPos);
					}
				}
			}
		}
		
		if(howUse == HowUseWeapon.ApplyOnMe) {
			PlaySoundEffect();
			
			// Unlike the projectile path, this uses randomValue as passed rather than the stored
			// indicatorRandomDamage.
			if(countTarget == TypeCountTarget.Single && ability != null) {
				ability.isRegeneration = false;
				ability.ApplyAbility(objTarget, attackerViewId, indexAbilityLevel + forceValue, randomValue);
			}
		}
	}
	
	/// <summary>
	/// Keeps units within radiusArea that can be seen from the weapon. Distance is measured to the
	/// unit's position plus its capsule centre, or one unit up if it has no capsule. A ray of that
	/// length is cast, and any hit not tagged Player, Pokemon or Projectile blocks the unit. With a
	/// radius of 5 and a unit 4 away, a wall within those 4 units excludes it.
	/// </summary>
	private List<GameUnit> GetDamageUnitList(List<GameUnit> targetsg) {
		List<GameUnit> ret = new List<GameUnit>();
		
		if(targetsg != null) {
			for( int i = 0; i < targetsg.Count;i++) {
				if(targetsg[i] == null || targetsg[i].gameObject == null) continue;
				CapsuleCollider cc = targetsg[i].gameObject.GetComponent<CapsuleCollider>();
				
				Vector3 tempPointTo;
				
				if(cc != null)  tempPointTo = cc.center;
				else tempPointTo = new Vector3(0,1,0);
				
				 
				float tempMaxDistance = (targetsg[i].gameObject.transform.position + tempPointTo - transform.position).magnitude;
				
				if(tempMaxDistance > radiusArea){
					continue;
				}
				
				Ray ray = new Ray(transform.position, targetsg[i].gameObject.transform.position + tempPointTo - transform.position);
				
				RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Min(radiusArea, tempMaxDistance));
				
				bool cur = true;
				for(int q = 0; q < hits.Length; q++) {
					if(hits[q].collider.gameObject.CompareTag("Player") || hits[q].collider.gameObject.CompareTag("Pokemon") || hits[q].collider.gameObject.CompareTag("Projectile")) {
						continue;
					}
					cur =false;
					break;
				}
				if(cur) ret.Add(targetsg[i]);
			}
		}
		return ret;
	}
	/// <summary>
	/// Length of the ray cast by FindSingleTargetByRaycast.
	/// </summary>
	public float cof = 2f;
	/// <summary>
	/// Runs only offline or on the owner, and gathers enemy players, enemy pokemon and both player
	/// units.
	/// </summary>
	private void DamageAllInRadius(int attackerViewId) {
		
		if(!PhotonNetwork.offlineMode && !photonView.isMine) return;
		
		List<GameUnit> unitsInRadius = new List<GameUnit>();
		unitsInRadius.AddRange(GetDamageUnitList(GameController.enemyGameUnitPlayerList));
		unitsInRadius.AddRange(GetDamageUnitList(GameController.enemyGameUnitPokemonList));
		
		List<GameUnit> baseList = new List<GameUnit>();
		if(GameController.ourGameUnitPlayer != null) baseList.Add(GameController.ourGameUnitPlayer);
		if(GameController.anotherGameUnitPlayer != null) baseList.Add(GameController.anotherGameUnitPlayer);
		
		if(baseList.Count > 0) {
			unitsInRadius.AddRange(GetDamageUnitList(baseList));	
		}
		
		// Removes the attacker and any unit whose parent or child is the attacker. The i-- after
		// RemoveAt keeps the next entry from being skipped.
		for(int i = 0; i < unitsInRadius.Count;i++) {
			if(unitsInRadius[i].photonView.viewID == attackerViewId) {
				unitsInRadius.RemoveAt(i);
				i--;
			} else if(unitsInRadius[i].parentGameUnit != null && unitsInRadius[i].parentGameUnit.photonView.viewID == attackerViewId) {
				unitsInRadius.RemoveAt(i);
				i--;				
			} else if(unitsInRadius[i].childGameUnit != null && unitsInRadius[i].childGameUnit.photonView.viewID == attackerViewId) {
				unitsInRadius.RemoveAt(i);
				i--;				
			}
		}
		
		for(int i = 0; i < unitsInRadius.Count;i++) {
			ability.ApplyAbility(unitsInRadius[i].gameObject, attackerViewId, indexAbilityLevel, indicatorRandomDamage);
		}
		
		foreach(GameUnit t in unitsInRadius) {
			Debug.Log("--" + t.gameObject.name);
		}
		
		// The blast effect plays and the projectile is pooled even when no unit was hit.
		ManagerFX.instance.PlayEffect(effectAreaBoom, transform.position, Vector3.zero, 0f, -1);
		
		DestroyCurObj();
	}
	
	/// <summary>
	/// A fresh view ID is allocated here. Online, the RPC to all clients makes each one take a
	/// pooled copy under that ID at the spawn pose.
	/// </summary>
	public void CreateProjectile(int attackerViewId) {
		if(PhotonNetwork.offlineMode) {
			CreateProjectileRPC(attackerViewId, PhotonNetwork.AllocateViewID(), placeToRunDuplicate.position, placeToRunDuplicate.eulerAngles);
		} else {
			photonView.RPC("CreateProjectileRPC", PhotonTargets.All, attackerViewId, PhotonNetwork.AllocateViewID(), placeToRunDuplicate.position, placeToRunDuplicate.eulerAngles);
		}
	}
	
	[RPC]
	private void CreateProjectileRPC(int attackerViewId, int viewID, Vector3 position, Vector3 angl) {
		
		GameObject projectileObject = GamePoolManager.GetGameObjectFromPool("Weapon", weaponProjectilePref.gameObject);
		
		// An exhausted pool leaves weaponProjectile null.
		if(projectileObject == null) {
			weaponProjectile = null;
			return;	
		}
		
		GamePoolManager.ActivateGameObject(projectileObject);
		
		weaponProjectile = projectileObject.GetComponent<Weapon>();
		weaponProjectile.damageValue = attackerViewId;
		
		weaponProjectile.photonView.instantiationId= photonView.instantiationId; 
		
		// Offline, the view ID and pose are left unchanged; StartProjectile positions the
		// projectile afterwards.
		if(PhotonNetwork.offlineMode) {
			return;
		}
		
		weaponProjectile.photonView.viewID = viewID;
		
		weaponProjectile.transform.position = position;
		weaponProjectile.transform.eulerAngles = angl;
	}
	
	/// <summary>
	/// Copies the target and damage values into the projectile and marks it launched, which is what
	/// Update checks.
	/// </summary>
	public void StartProjectile(Weapon projectile, GameObject pTarget, Vector3 pTargetPos, int levelAbility, int randomDamage) {
		if(placeToRunDuplicate != null) {
			projectile.transform.position = placeToRunDuplicate.position;
			projectile.transform.rotation = placeToRunDuplicate.rotation;
		}
		
		projectile.objTarget = pTarget;
		projectile.targetPos = pTargetPos;
		projectile.isLaunched = true;
		projectile.indexAbilityLevel = levelAbility;
		projectile.indicatorRandomDamage = randomDamage;
	}
		
	public void StartShootOtherDuplicate(GameObject targetRotate) {
		if(!PhotonNetwork.offlineMode && targetRotate != null) {
			PhotonView view = targetRotate.GetComponent<PhotonView>();
			if(view != null) {
				// Sent on the projectile's own view, so each receiving client launches its
				// matching copy.
				weaponProjectile.photonView.RPC("ShootToTargetOnline", PhotonTargets.Others, view.viewID);
			}
		}
	}
	
	public void StartShootOtherDuplicate(Vector3 targetRotatePos) {
		// The point form is sent only when it is a real point, not fullDef.
		if(!PhotonNetwork.offlineMode && targetRotatePos != fullDef) {
			weaponProjectile.photonView.RPC("ShootToTargetOnline", PhotonTargets.Others, targetRotatePos);
		}
	}
	
	[RPC]
	private void ShootToTargetOnline(int target) {
		PhotonView targetView = PhotonView.Find(target);
		if(targetView != null) {
			// The receiving copy launches with its own stored level and a random value of 0.
			StartProjectile(this, targetView.gameObject, fullDef, indexAbilityLevel, 0);
		}
	}
	
	[RPC]
	private void ShootToTargetOnline(Vector3 target) {
		if(target!= fullDef) {
			StartProjectile(this, null, target, indexAbilityLevel, 0);
		}
	}
		
	/// <summary>
	/// Runs only offline or on the owner, and hits the DamageReciver found in the target's parents.
	/// Unless ignorePassedTarget rejects the target, the projectile is returned to the pool even
	/// when no receiver is found.
	/// </summary>
	public void ApplyAbilityForTarget(GameObject target, int attackerViewId) {
		if(PhotonNetwork.offlineMode || photonView.isMine) {
			DamageReciver damageReciver = NGUITools.FindInParents<DamageReciver>(target.transform);
			if(ignorePassedTarget) {
				
				if(damageReciver != null && damageReciver.gameObject != objTarget) {
					return;
				}
				
				if(target.gameObject != objTarget) {
					return;
				}
			}
			
			if(damageReciver != null) {
				ability.isRegeneration = false;
				ability.ApplyAbility(damageReciver.gameObject, attackerViewId, indexAbilityLevel, indicatorRandomDamage);
			}
			
			DestroyCurObj();
		}
	}
	
	public void DestroyCurObj() {
		
		// Offline, the object simply goes back to the pool.
		if(PhotonNetwork.offlineMode) {
			GamePoolManager.ReturnGameObjectToPool(gameObject, true, false);
		} else {
			// If the pool refuses it, the owner destroys the network object and other clients move
			// it to y -1000. If the pool accepts it, the other clients pool their copy as well.
			if(!GamePoolManager.ReturnGameObjectToPool(gameObject, false, false)) {
				if(photonView.isMine) {
					PhotonNetwork.Destroy(gameObject);
				} else {
					transform.position = Vector3.up*-1000;
				}
			} else {
				photonView.RPC("ReturnToPool", PhotonTargets.Others);
			}
		}
		
	}
	
	[RPC]
	private void ReturnToPool() {
		GamePoolManager.ReturnGameObjectToPool(gameObject, false, false);
	}
	
	private void OnCollisionEnter(Collision col) {
		
		if(!PhotonNetwork.offlineMode && !photonView.isMine) return;
		
		if(typeTrackingProjectile != TypeTrackingProjectile.TrackRoot) return;
	}
	
	/// <summary>
	/// Casts cof units forward against the allies mask and returns the hit's DamageReciver object,
	/// or null.
	/// </summary>
	private GameObject FindSingleTargetByRaycast() {
		Ray ray = new Ray(transform.position, transform.forward);
		RaycastHit hit;
		
		if(Physics.Raycast(ray, out hit, cof, layerForRaycastAbilityTargetAlies)) {
			Debug.DrawLine(ray.origin, hit.point);
			DamageReciver damageReceiver = NGUITools.FindInParents<DamageReciver>(hit.transform);
			if(damageReceiver != null) {
				return damageReceiver.gameObject;
			}
		}
		return null;
	}
	
	private GameObject[] FindAllTargetInRadius() {
		List<GameObject> ret = new List<GameObject>();
		return ret.ToArray();
	}
	
}

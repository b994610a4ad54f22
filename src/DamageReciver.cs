/*
 * Queues incoming damage and healing for a unit and applies it to its GameUnitInfo once per frame.
 * ApplyDamage scales the amount and sends ApplyDamageRPC to every client, or calls it directly
 * offline. The RPC plays a hurt sound, shows a hit marker on the local player and appends to
 * listDamage. Update then drains that list in arrival order. Heal is ApplyDamage with the amount
 * negated.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageReciver : Photon.MonoBehaviour
{
	public GameUnitInfo mainObject;
	public bool syncEnable = false;
	

	
	
	/// <summary>
	/// Pending hits, oldest first. Created in Start, or lazily by ApplyDamageRPC if an RPC arrives
	/// before Start has run.
	/// </summary>
	private List<DamageUnit> listDamage;
	
	void Start()
	{
		// In the main menu the component disables itself, so Update never drains damage there.
		if (MainMenuController.instance != null)
		{
			enabled = false;
		}

		if (listDamage == null)
			listDamage = new List<DamageUnit>();
	}
	
	public void Heal(int _hp, int _att  )
	{
		ApplyDamage(-_hp, _att);
	}
	
	public void ApplyDamage(int _damage, int _att)
	{
		int _dealtDamage = _damage;
		// While the child unit is alive and the pet shield is on, damage is multiplied by
		// valueInvul. For example, 40 with 0.5 becomes 20; the cast truncates.
		if ( mainObject.gameUnit.childGameUnit != null && mainObject.gameUnit.childGameUnit.gameUnitInfo.hitPoints > 0 && GameController.instance.petShieldEnabled )
		{
			_dealtDamage = (int)(_damage * GameController.instance.valueInvul);
		}

		// Runs before the dead check below, so the death line uses the scaled amount against the
		// HP still held, and only for _att 0.
		if (_att == 0 && _dealtDamage >= mainObject.hitPoints && mainObject.hitPoints > 0 && mainObject.gameUnit.gameUnitType == GameUnitType.Player ) 
		{
			ChatController.instance.AddSimpleMessage ("[FFFFFF]["+ChatController.instance.GetPlayerColorById(photonView.viewID) + "]" + (PhotonNetwork.offlineMode ? Settings.PlayerName : PhotonNetwork.player.name) + "[-]  died[-]");
		}

		if (mainObject.hitPoints <= 0) 
		{
			return;
		}
		
		if (!PhotonNetwork.offlineMode)
			photonView.RPC("ApplyDamageRPC", PhotonTargets.All,_dealtDamage , _att);
		else
			ApplyDamageRPC(_dealtDamage , _att);
	}

	void Update()
	{
		while (IsPresentDamage())
		{
			DamageUnit curDamage = GetDamageUnit();
			
			if (curDamage.damage > 0)
			{
				// With syncEnable set, positive hits are drained but dropped.
				if (!syncEnable)
				{				
					mainObject.lastDied = curDamage.attacker;
					
					BaseWindow topWindow = WindowManager.Instance.GetTopWindow();
					
					// Offline, hits are ignored while the PvE pause window is on top. Armor takes
					// the whole hit while above zero: armor 10 and damage 25 leaves armor 0 and HP
					// unchanged, because the setter clamps at 0.
					if (!PhotonNetwork.offlineMode || topWindow == null || !(topWindow is PausePvEWindow))
					{
						if (mainObject.armorPoints > 0)
							mainObject.armorPoints -= curDamage.damage;
						else
							mainObject.hitPoints -= curDamage.damage;
					}
				}
			}
			else
			{
				// Zero or negative amounts are heals. The flag makes the hitPoints setter show the
				// gain, and subtracting a negative raises HP up to maxHitPoints.
				mainObject.needChangeHPShowHUD = true;
				mainObject.hitPoints -= curDamage.damage;
			}
		}
	}
	
	[RPC]
	void ApplyDamageRPC(int _damage, int _attackerPhotonId)
	{
		if (_damage > 0)
		{
			if ( mainObject.characterAudio != null )
			{				
				mainObject.characterAudio.GetDamage();
			}
			else if ( mainObject.mobAudio != null )
			{
				mainObject.mobAudio.GetDamage();
			}
		}

		// The hurt sound plays even with syncEnable, but nothing is queued.
		if (syncEnable)
			return; 
		
		DamageUnit du     = new DamageUnit();
		du.damage         = _damage;
		du.attacker       = _attackerPhotonId;

		if (GameController.ourGameUnitPlayer != null && gameObject == GameController.ourGameUnitPlayer.gameObject && _damage > 0)
		{
			HitMarks.inst.ShowHit(RotateDamage(_attackerPhotonId));
		}
		
		if (listDamage == null)
			listDamage = new List<DamageUnit>();

		listDamage.Add(du);
	}
	
	public bool IsPresentDamage()
	{
		return listDamage.Count > 0;
	}

	
	public DamageUnit GetDamageUnit()
	{
		if (listDamage.Count == 0)
			return null;
		
		DamageUnit tempDamageUnit = listDamage[0];
		listDamage.RemoveAt(0);
		return tempDamageUnit;
	}
	
	/// <summary>
	/// Signed horizontal angle, in degrees, between the camera's view direction and the direction
	/// from our player to the attacker. It is atan2 of the X/Z cross and dot products, times the
	/// radians-to-degrees factor. Returns null if there is no local player, the attacker id is 0,
	/// or its view is not found.
	/// </summary>
	public float? RotateDamage(int _attacker)
	{
		if (GameController.ourGameUnitPlayer == null || _attacker == 0)
		{
			return null;
		}

		Vector3 camRot = RPG_Camera.instance.gameObject.transform.eulerAngles;
		Vector3 ourPos = GameController.ourGameUnitPlayer.gameObject.transform.position;
		
		PhotonView pView = PhotonView.Find (_attacker);

		if (pView == null)
		{
			return null;
		}
		
		Vector3 enemyPos = pView.gameObject.transform.position;
		
		Vector3 enemyMtX = enemyPos - ourPos;
		Vector3 camDir   = ourPos   - RPG_Camera.instance.gameObject.transform.position;
		
		return Mathf.Atan2 ( enemyMtX.x * camDir.z - camDir.x * enemyMtX.z, enemyMtX.x * camDir.x + camDir.z * enemyMtX.z ) * 57.29578f;
	}
	
	public void Clear()
	{
		listDamage.Clear();
	}
}

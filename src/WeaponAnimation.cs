/*
 * Plays the weapon's attack animation on every client by RPC, or directly when Photon is offline.
 */
using UnityEngine;

public class WeaponAnimation : Photon.MonoBehaviour {
	
	public Animator weaponAnimator;

	public void Attack() {
		if(!PhotonNetwork.offlineMode) {
			photonView.RPC("AttackRPC", PhotonTargets.All);
		} else {
			AttackRPC();
		}
	}
	
	[RPC]
	private void AttackRPC() {
		weaponAnimator.CrossFade("Base Layer.Attack1", 0.1f);
	}
}

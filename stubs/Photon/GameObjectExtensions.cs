// Stand-in for Photon PUN's GameObjectExtensions: GameObject.GetPhotonView().
using UnityEngine;

public static class GameObjectExtensions {
	public static PhotonView GetPhotonView(this GameObject go) {
		return go.GetComponent<PhotonView>();
	}
}

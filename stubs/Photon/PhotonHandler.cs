// Stand-in for Photon PUN's PhotonHandler: the kept object ("PhotonMono") whose Update hands on the lobby's answers,
// a frame after the call that asked.
using UnityEngine;

internal sealed class PhotonHandler : MonoBehaviour {
	void Update() {
		if (PhotonNetwork.IsHandler(this)) {
			PhotonNetwork.Dispatch();
		}
	}
}

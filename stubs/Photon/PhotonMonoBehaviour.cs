// Stand-in for Photon PUN's Photon.MonoBehaviour: a MonoBehaviour that reaches the PhotonView on its GameObject.
namespace Photon {
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
		public PhotonView photonView {
			get { return GetComponent<PhotonView>(); }
		}
	}
}

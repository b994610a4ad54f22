// Stand-in for Photon PUN's PhotonMessageInfo: handed to an [RPC] method whose last parameter asks for it (src reads none of it).
public class PhotonMessageInfo {
	internal PhotonMessageInfo() {
	}
}

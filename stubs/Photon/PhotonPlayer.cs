// Stand-in for Photon PUN's PhotonPlayer: this client (actor 1 while in a room or offline, else -1), or a placeholder for
// a player who was already in a listed room when this client joined it.
public class PhotonPlayer {
	readonly bool isLocal;
	readonly int actorId;
	public string name;

	internal PhotonPlayer(bool isLocal, int actorId, string name) {
		this.isLocal = isLocal;
		this.actorId = actorId;
		this.name = name;
	}

	internal int ID {
		get { return isLocal ? (PhotonNetwork.offlineMode || PhotonNetwork.room != null ? 1 : -1) : actorId; }
	}

	public override string ToString() {
		return "#" + ID + " '" + name + "'";
	}
}

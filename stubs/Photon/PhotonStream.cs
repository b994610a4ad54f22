// Stand-in for Photon PUN's PhotonStream: the values OnPhotonSerializeView writes or reads. No remote peer exists here,
// so nothing calls OnPhotonSerializeView; a test may make a stream of either kind.
using System.Collections.Generic;
using UnityEngine;

public class PhotonStream {
	readonly List<object> data;
	int next;

	public PhotonStream(bool write, object[] incomingData) {
		isWriting = write;
		data = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}

	public bool isWriting { get; private set; }

	public void SendNext(object obj) {
		if (!isWriting) {
			Debug.LogError("Error: you cannot write/send to this stream as it's not writing.");
			return;
		}
		data.Add(obj);
	}

	public object ReceiveNext() {
		if (isWriting) {
			Debug.LogError("Error: you cannot read this stream for data as it's writing.");
			return null;
		}
		return data[next++];
	}

	public object[] ToArray() {
		return data.ToArray();
	}
}

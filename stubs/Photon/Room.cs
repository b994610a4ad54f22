// Stand-in for Photon PUN's RoomInfo, Room, RoomOptions and TypedLobby: the rooms of the lobby on this machine.
// The lobby shows every custom property (customRoomPropertiesForLobby is kept but not used to hide any).
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class RoomInfo {
	internal bool open, visible;

	internal RoomInfo(string name, Hashtable properties, int maxPlayers, bool open, bool visible) {
		this.name = name;
		customProperties = new Hashtable();
		if (properties != null) {
			foreach (KeyValuePair<object, object> kv in properties) {
				customProperties[kv.Key] = kv.Value;
			}
		}
		this.maxPlayers = maxPlayers;
		this.open = open;
		this.visible = visible;
	}

	public string name { get; private set; }
	public Hashtable customProperties { get; private set; }
	public int maxPlayers { get; private set; }
	public int playerCount { get; internal set; }

	public override string ToString() {
		return "Room: '" + name + "' " + playerCount + "/" + maxPlayers;
	}
}

public class Room : RoomInfo {
	internal Room(string name, Hashtable properties, int maxPlayers, bool open, bool visible) : base(name, properties, maxPlayers, open, visible) {
	}

	// Merges the given properties into customProperties; a null value removes its key.
	public void SetCustomProperties(Hashtable propertiesToSet) {
		foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(propertiesToSet)) {
			if (kv.Value == null) {
				customProperties.Remove(kv.Key);
			} else {
				customProperties[kv.Key] = kv.Value;
			}
		}
	}
}

public class RoomOptions {
	public bool isVisible = true;
	public bool isOpen = true;
	public int maxPlayers;
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby;
}

// This machine's lobby is a single one: the name and type are kept, not used to part rooms.
public class TypedLobby {
	internal readonly string name;
	internal readonly LobbyType type;

	public TypedLobby(string name, LobbyType type) {
		this.name = name;
		this.type = type;
	}
}

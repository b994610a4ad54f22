// Stand-in for Photon PUN's PhotonNetwork: one local client and no server. offlineMode works as PUN's (its room is made at
// once); ConnectUsingSettings reaches a lobby on this machine listing the rooms made by this process (and those a test adds
// with AddLobbyRoom); this client is master in its room. The lobby's answers come in the Update of the next frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork {
	internal const int MaxViewIds = 1000;

	static bool offline, away, inLobby, queueRunning = true;
	static ConnectionState state = ConnectionState.Disconnected;
	static Room current;
	static readonly List<Room> rooms = new List<Room>();
	static readonly List<PhotonPlayer> others = new List<PhotonPlayer>();
	static readonly List<GameObject> instantiated = new List<GameObject>();
	static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
	static PhotonHandler handler;
	static int session, lastSubId, lastSceneSubId, roomCounter;
	static PhotonPlayer local = new PhotonPlayer(true, 0, "");

	public static PhotonLogLevel logLevel = PhotonLogLevel.ErrorsOnly;
	public static bool autoJoinLobby = true;
	public static bool automaticallySyncScene;
	// The peer whose network simulation GameController switches from Settings.simulateLag; there is no lag to simulate here.
	public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();
	public static int sendInterval = 50;

	public static PhotonPlayer player {
		get { return local; }
	}

	public static string playerName {
		get { return local.name; }
		set { local.name = value; }
	}

	public static PhotonPlayer[] playerList {
		get {
			List<PhotonPlayer> list = new List<PhotonPlayer>();
			if (current != null) {
				list.Add(local);
				list.AddRange(others);
			}
			return list.ToArray();
		}
	}

	public static Room room {
		get { return current; }
	}

	public static bool inRoom {
		get { return current != null && !away; }
	}

	public static bool connected {
		get { return offline || state == ConnectionState.Connected; }
	}

	public static ConnectionState connectionState {
		get { return offline ? ConnectionState.Connected : state; }
	}

	public static bool isMasterClient {
		get { return offline || (state == ConnectionState.Connected && current != null); }
	}

	// Incoming answers wait while this is false; this client's own RPCs still run at once.
	public static bool isMessageQueueRunning {
		get { return queueRunning; }
		set { queueRunning = value; }
	}

	// The server's clock, in seconds: the time since start (unscaled, so a pause does not stop it) once connected or offline, 0 before.
	public static double time {
		get { return connected ? (double)Time.realtimeSinceStartup : 0d; }
	}

	public static bool offlineMode {
		get { return offline; }
		set {
			if (value == offline) {
				return;
			}
			if (value && state != ConnectionState.Disconnected) {
				Debug.LogError("Can't start OFFLINE mode while connected!");
				return;
			}
			offline = value;
			current = null;
			others.Clear();
			if (offline) {
				Send("OnConnectedToMaster");
			}
		}
	}

	public static bool ConnectUsingSettings(string gameVersion) {
		if (offline || state != ConnectionState.Disconnected) {
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + connectionState);
			return false;
		}
		state = ConnectionState.Connecting;
		Post(delegate {
			state = ConnectionState.Connected;
			Send("OnConnectedToPhoton");
			OnMaster();
		});
		return true;
	}

	public static void Disconnect() {
		if (offline) {
			offline = false;
			LeftRoom();
			Send("OnDisconnectedFromPhoton");
			return;
		}
		if (state == ConnectionState.Disconnected || state == ConnectionState.Disconnecting) {
			return;
		}
		session++;
		state = ConnectionState.Disconnecting;
		Post(delegate {
			LeftRoom();
			away = inLobby = false;
			state = ConnectionState.Disconnected;
			Send("OnDisconnectedFromPhoton");
		});
	}

	// The lobby's list of visible rooms (empty outside the lobby, as PUN's).
	public static RoomInfo[] GetRoomList() {
		return inLobby ? rooms.FindAll(r => r.visible).ToArray() : new RoomInfo[0];
	}

	public static bool JoinLobby() {
		return JoinLobby(null);
	}

	/// <summary>
	/// typedLobby is ignored in this stub, which has one lobby; PUN joins the lobby it names.
	/// </summary>
	public static bool JoinLobby(TypedLobby typedLobby) {
		if (!OnMasterServer()) {
			return false;
		}
		Post(EnterLobby);
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) {
		RoomOptions options = roomOptions ?? new RoomOptions();
		if (offline) {
			Enter(new Room(roomName, options.customRoomProperties, options.maxPlayers, options.isOpen, options.isVisible));
			Send("OnCreatedRoom");
			Send("OnJoinedRoom");
			return true;
		}
		if (!OnMasterServer()) {
			Debug.LogError("CreateRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
			return false;
		}
		Post(delegate {
			string name = roomName;
			while (name == null || (roomName == null && FindRoom(name) != null)) {
				name = "Room" + (++roomCounter);
			}
			if (FindRoom(name) != null) {
				Send("OnPhotonCreateRoomFailed", Failure(32766, "A game with the specified id already exist."));
				return;
			}
			Room made = new Room(name, options.customRoomProperties, options.maxPlayers, options.isOpen, options.isVisible);
			rooms.Add(made);
			Enter(made);
			Send("OnCreatedRoom");
			Send("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRoom(string roomName) {
		if (offline) {
			Enter(new Room(roomName, null, 0, true, true));
			Send("OnJoinedRoom");
			return true;
		}
		if (!OnMasterServer()) {
			Debug.LogError("JoinRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
			return false;
		}
		Post(delegate {
			Room found = FindRoom(roomName);
			string error = found == null ? "Game does not exist" : !found.open ? "Game closed" : Full(found) ? "Game full" : null;
			if (error != null) {
				Send("OnPhotonJoinRoomFailed", Failure((short)(found == null ? 32758 : !found.open ? 32764 : 32765), error));
				return;
			}
			Enter(found);
			Send("OnJoinedRoom");
		});
		return true;
	}

	// Joins the first listed open, visible, not full room whose properties match expectedCustomRoomProperties and
	// sqlLobbyFilter (terms "KEY op VALUE" joined by AND, op one of = == != <> < <= > >=).
	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter) {
		if (offline) {
			Enter(new Room("offline room", null, 0, true, true));
			Send("OnJoinedRoom");
			return true;
		}
		if (!OnMasterServer()) {
			Debug.LogError("JoinRandomRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
			return false;
		}
		// matchingType and typedLobby are ignored in this stub: the earliest-listed match is
		// always taken, whereas in PUN the matchmaking mode decides which room the server picks.
		Post(delegate {
			Room found = rooms.Find(r => r.open && r.visible && !Full(r) && (expectedMaxPlayers == 0 || r.maxPlayers == expectedMaxPlayers)
				&& Matches(r.customProperties, expectedCustomRoomProperties) && Matches(r.customProperties, sqlLobbyFilter));
			if (found == null) {
				Send("OnPhotonRandomJoinFailed", Failure(32760, "No match found"));
				return;
			}
			Enter(found);
			Send("OnJoinedRoom");
		});
		return true;
	}

	public static bool LeaveRoom() {
		if (offline) {
			LeftRoom();
			Send("OnLeftRoom");
			return true;
		}
		if (current == null || away) {
			Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + connectionState);
			return false;
		}
		away = true;
		Post(delegate {
			LeftRoom();
			Send("OnLeftRoom");
			Post(delegate {
				away = false;
				OnMaster();
			});
		});
		return true;
	}

	// This client stays master; handing it to another player is not done here.
	public static bool SetMasterClient(PhotonPlayer masterClientPlayer) {
		return isMasterClient && masterClientPlayer == local;
	}

	public static int AllocateViewID() {
		int owner = Math.Max(local.ID, 0);
		return owner == 0 ? Allocate(0, ref lastSceneSubId) : Allocate(owner, ref lastSubId);
	}

	/// <summary>
	/// group is ignored in this stub; PUN puts the new object's views in that interest group.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data = null) {
		if (!connected) {
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client is neither connected nor offline.");
			return null;
		}
		return Spawn(prefabName, position, rotation, data, false);
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data) {
		if (!connected || !isMasterClient) {
			Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
			return null;
		}
		return Spawn(prefabName, position, rotation, data, true);
	}

	/// <summary>
	/// This stub only destroys the object on this client; PUN also has the removal sent to the
	/// other players, who here are only placeholder entries.
	/// </summary>
	public static void Destroy(GameObject targetGo) {
		if (!connected) {
			Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
			return;
		}
		if (targetGo == null) {
			Debug.LogError("Failed to 'network-remove' GameObject because it's null.");
			return;
		}
		if (targetGo.GetComponentsInChildren<PhotonView>(true).Length == 0) {
			Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + targetGo);
			return;
		}
		instantiated.Remove(targetGo);
		UnityEngine.Object.Destroy(targetGo);
	}

	/// <summary>
	/// Only All and AllBuffered run, and only on this client. PUN's MasterClient target also runs
	/// locally when this client is master, but this stub drops it. AllBuffered is not kept for
	/// players who join later.
	/// </summary>
	public static void RPC(PhotonView view, string methodName, PhotonTargets target, params object[] parameters) {
		if (CanSendRpc(methodName) && (target == PhotonTargets.All || target == PhotonTargets.AllBuffered)) {
			view.Execute(methodName, parameters);
		}
	}

	internal static void RpcTo(PhotonView view, string methodName, PhotonPlayer targetPlayer, object[] parameters) {
		if (CanSendRpc(methodName) && targetPlayer == local) {
			view.Execute(methodName, parameters);
		}
	}

	// Stand-in only (tests): lists a room made "elsewhere", with playerCount players already in it.
	public static RoomInfo AddLobbyRoom(string name, Hashtable customProperties, int maxPlayers, int playerCount) {
		Room listed = new Room(name, customProperties, maxPlayers, true, true);
		listed.playerCount = playerCount;
		rooms.Add(listed);
		Post(delegate {
			if (inLobby) {
				Send("OnReceivedRoomListUpdate");
			}
		});
		return listed;
	}

	// Stand-in only (tests): forgets the connection, rooms, view ids and pending answers. Call it with EngineHost.Reset().
	public static void Reset() {
		offline = away = inLobby = automaticallySyncScene = false;
		queueRunning = autoJoinLobby = true;
		state = ConnectionState.Disconnected;
		current = null;
		rooms.Clear();
		others.Clear();
		instantiated.Clear();
		pending.Clear();
		handler = null;
		session++;
		lastSubId = lastSceneSubId = roomCounter = 0;
		local = new PhotonPlayer(true, 0, "");
		logLevel = PhotonLogLevel.ErrorsOnly;
		sendInterval = 50;
		PhotonView.Forget();
	}

	internal static PhotonPlayer FindPlayer(int id) {
		if (id == local.ID) {
			return local;
		}
		return others.Find(p => p.ID == id);
	}

	internal static bool IsHandler(PhotonHandler candidate) {
		return ReferenceEquals(candidate, handler);
	}

	// Runs the answers posted on an earlier frame, in order, while the message queue runs.
	internal static void Dispatch() {
		while (queueRunning && pending.Count > 0 && pending[0].Key < Time.frameCount) {
			Action answer = pending[0].Value;
			pending.RemoveAt(0);
			answer();
		}
	}

	// Sends a callback to every live script that has it, as PUN does (the arguments are left out for a method that takes none).
	internal static void Send(string methodName, params object[] args) {
		foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) {
			if (script == null) {
				continue;
			}
			for (Type type = script.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType) {
				MethodInfo found = null;
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					int count = method.GetParameters().Length;
					if (method.Name == methodName && (count == 0 || count == args.Length)) {
						found = method;
						break;
					}
				}
				if (found != null) {
					Call(script, found, found.GetParameters().Length == 0 ? null : args);
					break;
				}
			}
		}
	}

	// Calls a script's method; what it throws is logged, as Unity logs a message's exception, and the others still run.
	internal static void Call(object target, MethodInfo method, object[] args) {
		try {
			method.Invoke(target, args);
		} catch (TargetInvocationException e) {
			Debug.LogException(e.InnerException ?? e);
		}
	}

	static void Post(Action answer) {
		int asked = session;
		pending.Add(new KeyValuePair<int, Action>(Time.frameCount, delegate {
			if (asked == session) {
				answer();
			}
		}));
		if (handler == null) {
			GameObject go = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
	}

	static bool OnMasterServer() {
		return !offline && state == ConnectionState.Connected && current == null && !away;
	}

	static void OnMaster() {
		if (autoJoinLobby) {
			EnterLobby();
		} else {
			Send("OnConnectedToMaster");
		}
	}

	static void EnterLobby() {
		inLobby = true;
		Send("OnJoinedLobby");
		Send("OnReceivedRoomListUpdate");
	}

	static void Enter(Room joined) {
		current = joined;
		inLobby = false;
		others.Clear();
		for (int id = 2; id <= joined.playerCount + 1; id++) {
			others.Add(new PhotonPlayer(false, id, ""));
		}
		joined.playerCount++;
	}

	// Leaving a room removes the objects this client made there (PUN's clean-up) and the room once it is empty.
	static void LeftRoom() {
		if (current == null) {
			return;
		}
		foreach (GameObject go in instantiated) {
			if (go != null) {
				UnityEngine.Object.Destroy(go);
			}
		}
		instantiated.Clear();
		current.playerCount--;
		if (current.playerCount <= 0) {
			rooms.Remove(current);
		}
		current = null;
		others.Clear();
	}

	static Room FindRoom(string name) {
		return rooms.Find(r => r.name == name);
	}

	static bool Full(RoomInfo r) {
		return r.maxPlayers > 0 && r.playerCount >= r.maxPlayers;
	}

	static object[] Failure(short code, string message) {
		return new object[] { new object[] { code, message } };
	}

	static bool Matches(Hashtable have, Hashtable expected) {
		if (expected != null) {
			foreach (KeyValuePair<object, object> kv in expected) {
				if (!Equals(have[kv.Key], kv.Value)) {
					return false;
				}
			}
		}
		return true;
	}

	static bool Matches(Hashtable have, string sqlFilter) {
		if (string.IsNullOrEmpty(sqlFilter)) {
			return true;
		}
		foreach (string term in Regex.Split(sqlFilter.Trim(), @"\s+AND\s+", RegexOptions.IgnoreCase)) {
			Match m = Regex.Match(term.Trim(), @"^(\w+)\s*(==|!=|<>|<=|>=|=|<|>)\s*'?(.*?)'?$");
			object value = m.Success ? have[m.Groups[1].Value] : null;
			if (value == null) {
				return false;
			}
			string wanted = m.Groups[3].Value;
			double a, b;
			int c = double.TryParse(wanted, NumberStyles.Float, CultureInfo.InvariantCulture, out b) && Number(value, out a)
				? a.CompareTo(b) : string.CompareOrdinal(Convert.ToString(value, CultureInfo.InvariantCulture), wanted);
			string op = m.Groups[2].Value;
			bool ok = op == "<" ? c < 0 : op == "<=" ? c <= 0 : op == ">" ? c > 0 : op == ">=" ? c >= 0 : op == "!=" || op == "<>" ? c != 0 : c == 0;
			if (!ok) {
				return false;
			}
		}
		return true;
	}

	static bool Number(object value, out double number) {
		try {
			number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			return true;
		} catch (Exception) {
			number = 0;
			return false;
		}
	}

	static bool CanSendRpc(string methodName) {
		if (!connected) {
			Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
			return false;
		}
		if (current == null) {
			Debug.LogWarning("Cannot send RPCs in Lobby! RPC dropped: " + methodName);
			return false;
		}
		return true;
	}

	static int Allocate(int owner, ref int lastSub) {
		for (int tries = 1; tries < MaxViewIds; tries++) {
			lastSub = lastSub % (MaxViewIds - 1) + 1;
			int id = owner * MaxViewIds + lastSub;
			if (PhotonView.Find(id) == null) {
				return id;
			}
		}
		throw new Exception("AllocateViewID() failed. User " + owner + " is out of subIds, as all viewIDs are used.");
	}

	static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, object[] data, bool scene) {
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null) {
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		PhotonView[] prefabViews = prefab.GetComponentsInChildren<PhotonView>(true);
		if (prefabViews.Length == 0) {
			Debug.LogError("Failed to Instantiate prefab:" + prefabName + ". Prefab must have a PhotonView component.");
			return null;
		}
		int[] ids = new int[prefabViews.Length];
		for (int i = 0; i < ids.Length; i++) {
			ids[i] = scene ? Allocate(0, ref lastSceneSubId) : AllocateViewID();
			prefabViews[i].Prime(ids[i], ids[0], data);
		}
		GameObject go;
		try {
			go = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
		} finally {
			foreach (PhotonView view in prefabViews) {
				view.Prime(0, 0, null);
			}
		}
		PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
		for (int i = 0; i < views.Length && i < ids.Length; i++) {
			views[i].instantiationId = ids[0];
			views[i].instantiationData = data;
			views[i].viewID = ids[i];
		}
		if (current != null) {
			instantiated.Add(go);
		}
		return go;
	}
}

// Stand-in for Photon's NetworkingPeer: only its lag-simulation switch, which simulates nothing.
public class NetworkingPeer
{
	public bool IsSimulationEnabled;
}

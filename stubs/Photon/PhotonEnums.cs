// Stand-in for Photon PUN's enums PhotonTargets, ConnectionState, DisconnectCause, LobbyType, MatchmakingMode and
// PhotonLogLevel: the members src names (numbered as PUN numbers them), plus the connection states this stand-in passes through.
public enum PhotonTargets { All = 0, Others = 1, AllBuffered = 3, OthersBuffered = 4 }

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting }

// Never raised here: the lobby on this machine is always reached.
public enum DisconnectCause { }

public enum LobbyType { SqlLobby = 2 }

public enum MatchmakingMode { FillRoom = 0 }

public enum PhotonLogLevel { ErrorsOnly = 0 }

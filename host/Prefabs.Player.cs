using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The player, "Player/MaleNew2": the scripts a player carries (those MainMenuController.PreparePlayer switches off for
	/// the lobby's display model), the body and armour renderers, the cap and hats and the bone points CharacterAnimation
	/// dresses. Registered once; a later call returns the registered one, so the match can add what it reads.
	/// </summary>
	public static GameObject PlayerPrefab()
	{
		GameObject player = Resources.Load("Player/MaleNew2") as GameObject;
		if (player != null)
		{
			return player;
		}
		player = EngineHost.NewPrefab("Player/MaleNew2");
		player.tag = "Player";
		PhotonView view = player.AddComponent<PhotonView>();
		CharacterMotor motor = player.AddComponent<CharacterMotor>();
		player.AddComponent<CharacterInputController>();
		GameUnitInfo info = player.AddComponent<GameUnitInfo>();
		CharacterAnimation animation = player.AddComponent<CharacterAnimation>();
		view.observed = player.AddComponent<SyncPlayer>();
		player.AddComponent<DamageReciver>();
		player.AddComponent<AudioPlayer>().audioSource = player.AddComponent<AudioSource>();
		player.AddComponent<ChatController>();
		player.AddComponent<AudioListener>();
		player.AddComponent<BotAI>();
		player.AddComponent<NavMeshAgent>();
		player.AddComponent<LootController>();

		info.characterAudio = animation;
		animation.gameUnitInfo = info;
		animation.characterMotor = motor;
		animation.AnimatorController = player.AddComponent<Animator>();
		GameObject body = LobbyChild("FullBody", player.transform);
		animation.FullBody = body;
		animation.skinnedMeshRenderer = body.AddComponent<SkinnedMeshRenderer>();
		animation.skinnedArmorMeshRenderer = LobbyChild("ArmorBody", body.transform).AddComponent<SkinnedMeshRenderer>();
		animation.CapBody = LobbyChild("Cap", body.transform);
		// Indexed by ShowHats (None, Cap, Hat); the cap is the body's own.
		animation.hats = new[] { animation.CapBody, animation.CapBody, LobbyChild("Hat", body.transform) };
		animation.headPoint = LobbyChild("Head", body.transform).transform;
		animation.leftShoulderPoint = LobbyChild("LeftShoulder", body.transform).transform;
		animation.rightShoulderPoint = LobbyChild("RightShoulder", body.transform).transform;
		animation.leftHandPoint = LobbyChild("LeftHand", body.transform).transform;
		animation.rightHandPoint = LobbyChild("RightHand", body.transform).transform;
		animation.leftFootPoint = LobbyChild("LeftFoot", body.transform).transform;
		animation.rightFootPoint = LobbyChild("RightFoot", body.transform).transform;
		return player;
	}

	/// <summary>A blank child object under the parent.</summary>
	static GameObject LobbyChild(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}
}

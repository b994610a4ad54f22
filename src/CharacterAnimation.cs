/*
 * Drives a networked character's look and animation: it feeds movement, action, jump, attack,
 * death and weapon values into an Animator, dresses the body with a skin texture and optional
 * armor pieces, and plays hiding, damage flash, death dissolve and respawn effects. Most public
 * entry points follow one pattern: online they send a Photon RPC, to all clients or buffered so
 * late joiners replay it, and offline they call the RPC method directly, so the visible effect
 * always happens inside the [RPC] method. Start picks shaders and equips the owner's saved skin
 * and armor, or random ones for bots. Update then eases the Animator floats each frame toward
 * targets set by SetAction, and keeps the line-to-target and the pet shield sphere in step with
 * shared game state. Armor, cap and full-body visibility share the isArmorVisible, isArmorOnBody,
 * isFullBodyVisible and isCapVisible flags, so SetVisibleFullBody, SetArmorVisible, LoadArmor and
 * LoadSkin must keep them consistent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterAnimation : Photon.MonoBehaviour
{
	public SkinnedMeshRenderer skinnedMeshRenderer;

	public SkinnedMeshRenderer skinnedArmorMeshRenderer;

	/// <summary>
	/// Mesh the armor renderer had before armor was applied; it is restored when armor is removed
	/// or hidden.
	/// </summary>
	private Mesh originalArmorMesh;

	/// <summary>
	/// Mesh and material taken from the last loaded armor prefab, reapplied whenever armor is shown
	/// again.
	/// </summary>
	private Mesh armorMesh;

	private Material armorMaterial;

	/// <summary>
	/// True while an armor item is equipped, even if its pieces are currently hidden.
	/// </summary>
	public bool isArmorOnBody;

	public Shader transparentShader;

	public Shader normalShader;

	public Shader deathShader;

	public GameObject deathFX;

	private GameObject deathFXInstance;

	public GameObject RespawnFX;

	public Animator AnimatorController;

	public CharacterMotor characterMotor;

	public WaitForAnimation waitForAnimation;

	public GameObject FullBody;

	public GameObject WeaponBody;

	public GameObject CapBody;

	public GameObject Highlighter;

	public GameUnitInfo gameUnitInfo;

	public GameObject shieldSphere;

	public string playerSkinIdItem;

	public string playerArmorIdItem;

	private Coroutine activeCoroutine;

	private int animationState;

	/// <summary>
	/// Renderers tinted by RedDamage; Start fills it with the FullBody renderer only.
	/// </summary>
	private List<SkinnedMeshRenderer> bodyRenderers;

	private Vector3 localMoveDirection;

	/// <summary>
	/// Target for the Animator's ActionId float, set from the CharacterAnimationEnum value in
	/// SetAction and approached gradually in Update.
	/// </summary>
	private float actionId;

	private DrawLineUnit drawLine;

	/// <summary>
	/// View resolved from drawLineToPhotonViewId on every client; UpdateDrawLine builds or drops
	/// the line from it.
	/// </summary>
	private PhotonView drawLineTarget;

	public Transform leftShoulderPoint;

	public Transform rightShoulderPoint;

	public Transform headPoint;

	public Transform leftHandPoint;

	public Transform rightHandPoint;

	public Transform leftFootPoint;

	public Transform rightFootPoint;

	/// <summary>
	/// Armor pieces moved from the instantiated prefab onto the body; they outlive the prefab root,
	/// which is destroyed, and are destroyed themselves when armor is removed.
	/// </summary>
	private GameObject leftShoulderArmor;

	private GameObject rightShoulderArmor;

	private GameObject helmetArmor;

	private GameObject leftHandArmor;

	private GameObject rightHandArmor;

	private GameObject leftFootArmor;

	private GameObject rightFootArmor;

	private bool isArmorVisible;

	private string currentSkinId;

	public GameObject[] hats;

	private ShowHats showHats;

	private AudioPlayer audioPlayer;

	/// <summary>
	/// False from JumpRPC until ResetJump after 0.2 s or OnGroundRPC; blocks new jumps and walk
	/// actions meanwhile.
	/// </summary>
	private bool isGrounded = true;

	private bool isFullBodyVisible = true;

	/// <summary>
	/// -1 means no line target.
	/// </summary>
	private int drawLineToPhotonViewId = -1;

	private bool isCapVisible = true;

	public static string[] stateNames = new string[]
	{
		"Base Layer.Stand",
		"Base Layer.Walk"
	};

	public static string deadStateName = "Base Layer.dead";

	public static string getDamageStateName = "Base Layer.GetDamage";

	/// <summary>
	/// Setting only has an effect on the owning client, and only for -1 or an id GameController
	/// reports as present; other values are dropped silently. The new value reaches every client,
	/// the owner included, through UpdateDrawLineToPhotonViewIdRPC, so the backing field changes
	/// only there.
	/// </summary>
	public int DrawLineToPhotonViewId
	{
		get
		{
			return this.drawLineToPhotonViewId;
		}
		set
		{
			// An unchanged value returns early so no redundant RPC is sent.
			if (value == this.drawLineToPhotonViewId)
			{
				return;
			}
			if (this.photonView.isMine)
			{
				if (GameController.instance.IsPresentPhotonViewId(value) || value == -1)
				{
					if (!PhotonNetwork.offlineMode)
					{
						this.photonView.RPC("UpdateDrawLineToPhotonViewIdRPC", PhotonTargets.All, new object[]
						{
							value
						});
					}
					else
					{
						this.UpdateDrawLineToPhotonViewIdRPC(value);
					}
				}
			}
		}
	}

	[RPC]
	private void UpdateDrawLineToPhotonViewIdRPC(int viewId)
	{
		this.drawLineToPhotonViewId = viewId;
		// A negative id clears the target. PhotonView.Find resolves the id on this client, so a
		// view not present here gives null and no line is drawn.
		if (viewId >= 0)
		{
			this.drawLineTarget = PhotonView.Find(viewId);
		}
		else
		{
			this.drawLineTarget = null;
		}
	}

	private void Start()
	{
		// Without an assigned normal shader, shaders are looked up by name; in low quality the
		// mobile diffuse shader replaces the self-illuminated one and is applied to both renderers
		// right away, with light probes on.
		if (this.normalShader == null)
		{
			this.transparentShader = Shader.Find("Transparent/Diffuse");
			this.normalShader = Shader.Find("Self-Illumin/Diffuse");
			if (!Settings.highQuality)
			{
				this.skinnedMeshRenderer.useLightProbes = true;
				this.normalShader = Shader.Find("Mobile/Diffuse");
				this.skinnedMeshRenderer.material.shader = this.normalShader;
				if (this.skinnedArmorMeshRenderer != null)
				{
					this.skinnedArmorMeshRenderer.useLightProbes = true;
					this.skinnedArmorMeshRenderer.material.shader = this.normalShader;
				}
			}
		}
		this.audioPlayer = base.GetComponent<AudioPlayer>();
		if (this.characterMotor == null)
		{
			this.characterMotor = base.GetComponent<CharacterMotor>();
		}
		this.bodyRenderers = new List<SkinnedMeshRenderer>();
		this.bodyRenderers.Add(this.FullBody.GetComponent<SkinnedMeshRenderer>());
		// Only the owner chooses the appearance; SetSkin and SetArmor then broadcast it buffered
		// so other clients and late joiners see the same look.
		if (GameController.instance != null && this.photonView.isMine)
		{
			if (!this.characterMotor.isBot && !this.characterMotor.isTutorialBot)
			{
				// The grade is stored in prefs under the equipped armor id followed by "Grade".
				int grade = ProtectedPrefs.LoadInt(Settings.equippedItems[(int)ShopItemTypes.Armor] + "Grade");
				this.SetSkin(Settings.equippedItems[(int)ShopItemTypes.Skin]);
				this.SetArmor(Settings.equippedItems[(int)ShopItemTypes.Armor], grade);
			}
			else
			{
				if (!this.characterMotor.isTutorialBot)
				{
					this.SetSkin(ShopPreloader.SkinsItemIDs[UnityEngine.Random.Range(0, ShopPreloader.SkinsItemIDs.Count)]);
				}
				else
				{
					this.SetSkin("skin00017");
				}
				// About 30% of non-tutorial bots get armor, with a random grade from 0 up to the
				// grade saved for the player's own armor; the integer Range excludes its upper
				// bound, so a saved grade of 2 gives Range(0, 3), that is 0, 1 or 2.
				if (UnityEngine.Random.value < 0.3f && ShopPreloader.ArmorItemIDs.Count > 0 && !this.characterMotor.isTutorialBot)
				{
					int botGrade = ProtectedPrefs.LoadInt(Settings.equippedItems[(int)ShopItemTypes.Armor] + "Grade");
					botGrade = UnityEngine.Random.Range(0, botGrade + 1);
					this.SetArmor(ShopPreloader.ArmorItemIDs[UnityEngine.Random.Range(0, ShopPreloader.ArmorItemIDs.Count)], botGrade);
				}
			}
		}
	}

	private void Update()
	{
		this.UpdateDrawLine();
		// While airborne the action is forced back to Stand with no direction every frame, so walk
		// blending stops during a jump.
		if (!this.isGrounded)
		{
			this.SetAction(CharacterAnimationEnum.Stand, Vector3.zero);
		}
		// Each float moves at most 10 units per second toward its target; at 60 fps that is about
		// 0.167 per frame, so a change from 0 to 1 takes six frames.
		this.AnimatorController.SetFloat("RunDirection", Mathf.MoveTowards(this.AnimatorController.GetFloat("RunDirection"), this.localMoveDirection.z, Time.deltaTime * 10f));
		this.AnimatorController.SetFloat("StrafeDirection", Mathf.MoveTowards(this.AnimatorController.GetFloat("StrafeDirection"), this.localMoveDirection.x, Time.deltaTime * 10f));
		float currentActionId = this.AnimatorController.GetFloat("ActionId");
		float targetActionId;
		// After 0.25 s in the air the ActionId target drops to 0 whatever action was requested.
		if (this.characterMotor.timeInAir >= 0.25f)
		{
			targetActionId = 0f;
		}
		else
		{
			targetActionId = this.actionId;
		}
		this.AnimatorController.SetFloat("ActionId", Mathf.MoveTowards(currentActionId, targetActionId, Time.deltaTime * 10f));
		// The shield sphere follows the game-wide pet shield flag and whether this player's pet is
		// alive; the returns only end the frame's work once the sphere has been switched.
		if (GameController.instance != null)
		{
			bool hasAlivePet = this.IsPlayerHasAlivePet();
			if (GameController.instance.petShieldEnabled && hasAlivePet && !this.shieldSphere.activeSelf)
			{
				this.shieldSphere.SetActive(true);
				return;
			}
			if (!GameController.instance.petShieldEnabled || !hasAlivePet)
			{
				if (this.shieldSphere.activeSelf)
				{
					this.shieldSphere.SetActive(false);
					return;
				}
			}
		}
	}

	/// <summary>
	/// Online during a match with the PvE pause window closed, sends SetArmorRPC to all clients
	/// buffered so players joining later apply it too; otherwise it applies locally only.
	/// </summary>
	public void SetArmor(string armorId, int grade)
	{
		if (!PhotonNetwork.offlineMode && GameController.instance != null)
		{
			if (!(PausePvEWindow.instance != null) || !PausePvEWindow.instance.gameObject.activeSelf)
			{
				this.photonView.RPC("SetArmorRPC", PhotonTargets.AllBuffered, new object[]
				{
					armorId,
					grade
				});
				return;
			}
		}
		this.SetArmorRPC(armorId, grade);
	}

	[RPC]
	private void SetArmorRPC(string armorId, int grade)
	{
		this.playerArmorIdItem = armorId;
		this.LoadArmor(armorId, grade);
	}

	public void SetSkin(string skinId)
	{
		if (!PhotonNetwork.offlineMode && GameController.instance != null)
		{
			if (!(PausePvEWindow.instance != null) || !PausePvEWindow.instance.gameObject.activeSelf)
			{
				this.photonView.RPC("SetSkinRPC", PhotonTargets.AllBuffered, new object[]
				{
					skinId
				});
				return;
			}
		}
		this.SetSkinRPC(skinId);
	}

	[RPC]
	private void SetSkinRPC(string skinId)
	{
		// The id is stored even when there is no renderer and no texture gets loaded.
		this.playerSkinIdItem = skinId;
		if (this.skinnedMeshRenderer != null)
		{
			base.StartCoroutine(this.LoadSkin(skinId));
		}
	}

	/// <summary>
	/// A null or empty id removes armor: restores the original mesh, gives the armor renderer the
	/// skin material, zeroes armor points and destroys every attached piece. Otherwise it
	/// instantiates the prefab by id from Resources, moves each present piece onto its body point,
	/// takes over the body mesh and material, and destroys the leftover prefab root.
	/// </summary>
	public void LoadArmor(string armorId, int grade)
	{
		if (this.skinnedArmorMeshRenderer == null)
		{
			return;
		}
		if (!string.IsNullOrEmpty(armorId))
		{
			// The id must name a prefab under Prefabs/Armors that carries an Armor component.
			GameObject armorObject = Resources.Load("Prefabs/Armors/" + armorId) as GameObject;
			armorObject = (UnityEngine.Object.Instantiate(armorObject) as GameObject);
			Armor armor = armorObject.GetComponent<Armor>();
			if (armor.leftShoulder != null)
			{
				// Each piece is reparented before the prefab root is destroyed below, so it
				// survives; zeroing its local position and rotation seats it exactly on the attach
				// point.
				armor.leftShoulder.transform.parent = this.leftShoulderPoint;
				this.leftShoulderArmor = armor.leftShoulder.gameObject;
				this.leftShoulderArmor.transform.localPosition = Vector3.zero;
				this.leftShoulderArmor.transform.localEulerAngles = Vector3.zero;
			}
			if (armor.rightShoulder != null)
			{
				armor.rightShoulder.transform.parent = this.rightShoulderPoint;
				this.rightShoulderArmor = armor.rightShoulder.gameObject;
				this.rightShoulderArmor.transform.localPosition = Vector3.zero;
				this.rightShoulderArmor.transform.localEulerAngles = Vector3.zero;
			}
			if (armor.helmet != null)
			{
				armor.helmet.transform.parent = this.headPoint;
				this.helmetArmor = armor.helmet.gameObject;
				this.helmetArmor.transform.localPosition = Vector3.zero;
				this.helmetArmor.transform.localEulerAngles = Vector3.zero;
			}
			if (armor.leftHand != null)
			{
				armor.leftHand.transform.parent = this.leftHandPoint;
				this.leftHandArmor = armor.leftHand.gameObject;
				this.leftHandArmor.transform.localPosition = Vector3.zero;
				this.leftHandArmor.transform.localEulerAngles = Vector3.zero;
				// Hand pieces are aligned to the hand point, then moved to its parent; the parent
				// setter keeps their world pose, so they follow that parent rather than the hand
				// point itself.
				armor.leftHand.transform.parent = this.leftHandPoint.parent;
			}
			if (armor.rightHand != null)
			{
				armor.rightHand.transform.parent = this.rightHandPoint;
				this.rightHandArmor = armor.rightHand.gameObject;
				this.rightHandArmor.transform.localPosition = Vector3.zero;
				this.rightHandArmor.transform.localEulerAngles = Vector3.zero;
				armor.rightHand.transform.parent = this.rightHandPoint.parent;
			}
			if (armor.leftFoot != null)
			{
				armor.leftFoot.transform.parent = this.leftFootPoint;
				this.leftFootArmor = armor.leftFoot.gameObject;
				this.leftFootArmor.transform.localPosition = Vector3.zero;
				this.leftFootArmor.transform.localEulerAngles = Vector3.zero;
			}
			if (armor.rightFoot != null)
			{
				armor.rightFoot.transform.parent = this.rightFootPoint;
				this.rightFootArmor = armor.rightFoot.gameObject;
				this.rightFootArmor.transform.localPosition = Vector3.zero;
				this.rightFootArmor.transform.localEulerAngles = Vector3.zero;
			}
			// The current mesh is saved before it is replaced so removal or hiding can bring it
			// back.
			this.originalArmorMesh = this.skinnedArmorMeshRenderer.sharedMesh;
			this.armorMesh = armor.armorBody.sharedMesh;
			this.armorMaterial = armor.armorBody.material;
			this.skinnedArmorMeshRenderer.sharedMesh = armor.armorBody.sharedMesh;
			this.skinnedArmorMeshRenderer.material = armor.armorBody.material;
			// Armor points grow geometrically with grade as points × multiple^grade, rounded: 100
			// points with a multiple of 1.5 at grade 2 gives 100 × 2.25 = 225, and grade 0 keeps
			// the base value. Current and maximum start equal.
			int armorPoints = Mathf.RoundToInt(armor.armorPoints * Mathf.Pow(armor.upgradeMultiple, grade));
			this.gameUnitInfo.armorPoints = armorPoints;
			this.gameUnitInfo.maxArmorPoints = armorPoints;
			UnityEngine.Object.Destroy(armorObject);
			// isArmorVisible is cleared first so the SetArmorVisible(true) call below passes its
			// no-change check and actually shows the pieces and hides the cap.
			this.isArmorVisible = false;
			this.isArmorOnBody = true;
			this.SetArmorVisible(true);
			return;
		}
		if (this.originalArmorMesh != null)
		{
			this.skinnedArmorMeshRenderer.sharedMesh = this.originalArmorMesh;
		}
		// Without armor the armor renderer shares the skin's material so it matches the body.
		this.skinnedArmorMeshRenderer.material = this.skinnedMeshRenderer.material;
		this.gameUnitInfo.armorPoints = 0;
		this.gameUnitInfo.maxArmorPoints = 0;
		if (this.leftShoulderArmor != null)
		{
			UnityEngine.Object.Destroy(this.leftShoulderArmor);
			this.leftShoulderArmor = null;
		}
		if (this.rightShoulderArmor != null)
		{
			UnityEngine.Object.Destroy(this.rightShoulderArmor);
			this.rightShoulderArmor = null;
		}
		if (this.helmetArmor != null)
		{
			UnityEngine.Object.Destroy(this.helmetArmor);
			this.helmetArmor = null;
		}
		if (this.leftHandArmor != null)
		{
			UnityEngine.Object.Destroy(this.leftHandArmor);
			this.leftHandArmor = null;
		}
		if (this.rightHandArmor != null)
		{
			UnityEngine.Object.Destroy(this.rightHandArmor);
			this.rightHandArmor = null;
		}
		if (this.leftFootArmor != null)
		{
			UnityEngine.Object.Destroy(this.leftFootArmor);
			this.leftFootArmor = null;
		}
		if (this.rightFootArmor != null)
		{
			UnityEngine.Object.Destroy(this.rightFootArmor);
			this.rightFootArmor = null;
		}
		this.isArmorVisible = false;
		this.isArmorOnBody = false;
	}

	/// <summary>
	/// Showing is refused while the full body is hidden, and a request matching the current state
	/// does nothing. Otherwise every attached piece is toggled, the cap updated, and the armor
	/// renderer swapped between the armor mesh and material and the original mesh with the skin
	/// material.
	/// </summary>
	public void SetArmorVisible(bool visible)
	{
		if (visible && !this.isFullBodyVisible)
		{
			return;
		}
		if (this.isArmorVisible == visible)
		{
			return;
		}
		this.isArmorVisible = visible;
		if (this.leftShoulderArmor != null)
		{
			this.leftShoulderArmor.SetActive(visible);
		}
		if (this.rightShoulderArmor != null)
		{
			this.rightShoulderArmor.SetActive(visible);
		}
		if (this.helmetArmor != null)
		{
			this.helmetArmor.SetActive(visible);
		}
		if (this.leftHandArmor != null)
		{
			this.leftHandArmor.SetActive(visible);
		}
		if (this.rightHandArmor != null)
		{
			this.rightHandArmor.SetActive(visible);
		}
		if (this.leftFootArmor != null)
		{
			this.leftFootArmor.SetActive(visible);
		}
		if (this.rightFootArmor != null)
		{
			this.rightFootArmor.SetActive(visible);
		}
		// The cap shows only when the skin has a hat and armor is not being shown; on a hatted
		// skin, hiding armor shows the cap and showing armor hides it.
		this.isCapVisible = ((!visible || !this.isArmorOnBody) && this.showHats != ShowHats.None);
		this.CapBody.SetActive(this.isCapVisible);
		if (visible)
		{
			if (this.armorMesh != null)
			{
				this.skinnedArmorMeshRenderer.sharedMesh = this.armorMesh;
			}
			if (this.armorMaterial != null)
			{
				this.skinnedArmorMeshRenderer.material = this.armorMaterial;
				return;
			}
		}
		else
		{
			if (this.originalArmorMesh != null)
			{
				this.skinnedArmorMeshRenderer.sharedMesh = this.originalArmorMesh;
			}
			this.skinnedArmorMeshRenderer.material = this.skinnedMeshRenderer.material;
		}
	}

	/// <summary>
	/// During a match with the pause window closed the texture loads asynchronously, finishing a
	/// frame or more later; otherwise it loads at once. The path joins the skin category's prefab
	/// path with the skin id. Afterwards the armor renderer takes the skin material when no armor
	/// is worn, and the hat object is chosen from the skin's shop entry.
	/// </summary>
	private IEnumerator LoadSkin(string skinId)
	{
		this.currentSkinId = skinId;
		string texturePath = "UI/" + BaseStoredItem.GetShopCategorySettings(ShopItemTypes.Skin).shopCategoryPrefabFullPath + "/skinsTextures/" + skinId;
		if (GameController.instance != null && (!(PausePvEWindow.instance != null) || !PausePvEWindow.instance.gameObject.activeSelf))
		{
			ResourceRequest request = Resources.LoadAsync<Texture2D>(texturePath);
			yield return request;
			this.skinnedMeshRenderer.material.mainTexture = request.asset as Texture2D;
		}
		else
		{
			Texture2D texture = Resources.Load<Texture2D>(texturePath);
			this.skinnedMeshRenderer.material.mainTexture = texture;
		}
		if (!this.isArmorOnBody && this.skinnedArmorMeshRenderer != null)
		{
			this.skinnedArmorMeshRenderer.material = this.skinnedMeshRenderer.material;
		}
		BaseStoredItem skinItem = ShopPreloader.GetItemsWithIdItem(ShopItemTypes.Skin, skinId);
		// A skin with a hat hides the old cap and switches CapBody to the hats entry indexed by
		// the ShowHats value; with no hat the old CapBody is kept and hidden below.
		if (skinItem.showHat != ShowHats.None)
		{
			this.CapBody.SetActive(false);
			this.CapBody = this.hats[(int)skinItem.showHat];
		}
		this.showHats = skinItem.showHat;
		bool armorShown = this.isArmorOnBody && this.isArmorVisible;
		this.isCapVisible = (this.showHats != ShowHats.None && !armorShown);
		this.CapBody.SetActive(this.isCapVisible);
	}

	/// <summary>
	/// For the local player it checks the single companion unit held by GameController; for remote
	/// players it takes the first entry in the enemy pet list owned by the same Photon actor. No
	/// list or no match counts as no live pet.
	/// </summary>
	private bool IsPlayerHasAlivePet()
	{
		if (this.photonView.isMine)
		{
			return GameController.anotherGameUnitPlayer != null && GameController.anotherGameUnitPlayer.gameUnitInfo.hitPoints > 0;
		}
		if (GameController.enemyGameUnitPokemonList == null)
		{
			return false;
		}
		for (int i = 0; i < GameController.enemyGameUnitPokemonList.Count; i++)
		{
			if (GameController.enemyGameUnitPokemonList[i].photonView.OwnerActorNr == this.photonView.OwnerActorNr)
			{
				return GameController.enemyGameUnitPokemonList[i] != null && GameController.enemyGameUnitPokemonList[i].gameUnitInfo.hitPoints > 0;
			}
		}
		return false;
	}

	/// <summary>
	/// Rebuilds the line from this transform to the target when none exists or its end no longer
	/// matches, destroying the old one first; the line is named after this view's id. With no
	/// target any existing line is destroyed.
	/// </summary>
	private void UpdateDrawLine()
	{
		if (this.drawLineTarget != null)
		{
			if (this.drawLine == null || this.drawLine.endPosition != this.drawLineTarget.transform)
			{
				if (this.drawLine != null)
				{
					this.drawLine.DestroyLine(true);
				}
				this.drawLine = new DrawLineUnit("line_" + this.photonView.viewID, base.transform, this.drawLineTarget.transform, GameController.instance.lineMOBMaterial);
				return;
			}
		}
		else if (this.drawLine != null)
		{
			this.drawLine.DestroyLine(true);
			this.drawLine = null;
		}
	}

	public void Fire()
	{
		if (!PhotonNetwork.offlineMode)
		{
			// Sent unbuffered, so late joiners do not replay past attacks.
			this.photonView.RPC("FireRPC", PhotonTargets.All, new object[0]);
			return;
		}
		this.FireRPC();
	}

	[RPC]
	private void FireRPC()
	{
		this.AnimatorController.SetBool("IsAttack", true);
		base.StartCoroutine(this.UnFire());
	}

	/// <summary>
	/// IsAttack stays true for two frames so the Animator reads it at least once before it is
	/// cleared.
	/// </summary>
	private IEnumerator UnFire()
	{
		yield return null;
		yield return null;
		this.AnimatorController.SetBool("IsAttack", false);
	}

	/// <summary>
	/// Repeating the current state does nothing, and armor visibility follows first. Hiding on the
	/// owner with showTransparent draws the body with the transparent shader at 40% alpha and
	/// returns before anything is deactivated, so the owner still sees itself faintly; every other
	/// hide deactivates body, armor renderer, current weapon and cap.
	/// </summary>
	public void SetVisibleFullBody(bool visible, bool showTransparent = false)
	{
		if (this.isFullBodyVisible == visible)
		{
			return;
		}
		this.isFullBodyVisible = visible;
		this.SetArmorVisible(visible);
		if (visible)
		{
			this.skinnedMeshRenderer.material.shader = this.normalShader;
			// Mid-grey matches Color.gray, the resting tint RedDamage fades back to.
			this.skinnedMeshRenderer.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
		else if (this.photonView.isMine && showTransparent)
		{
			this.CapBody.SetActive(visible && this.isCapVisible);
			this.skinnedMeshRenderer.material.shader = this.transparentShader;
			this.skinnedMeshRenderer.material.color = new Color(1f, 1f, 1f, 0.4f);
		}
		this.gameUnitInfo.SetVisible(visible);
		if (!visible && this.photonView.isMine && showTransparent)
		{
			return;
		}
		this.skinnedArmorMeshRenderer.gameObject.SetActive(visible);
		this.FullBody.SetActive(visible);
		if (this.characterMotor.curWeaponPlayer != null)
		{
			this.characterMotor.curWeaponPlayer.gameObject.SetActive(visible);
		}
		this.CapBody.SetActive(visible && this.isCapVisible);
	}

	/// <summary>
	/// Fades the tint from grey to red over 0.15 s, then back over another 0.15 s. Clamping elapsed
	/// makes the last frame land exactly on progress 1; at 60 fps each half takes nine frames.
	/// Hiding the body meanwhile stops it, leaving the current tint.
	/// </summary>
	private IEnumerator RedDamage()
	{
		if (!this.isFullBodyVisible || this.bodyRenderers == null)
		{
			yield break;
		}
		float progress = 0f;
		float duration = 0.15f;
		float elapsed = 0f;
		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;
			if (elapsed > duration)
			{
				elapsed = duration;
			}
			progress = elapsed / duration;
			for (int i = 0; i < this.bodyRenderers.Count; i++)
			{
				this.bodyRenderers[i].material.color = Color.Lerp(Color.gray, Color.red, progress);
			}
			yield return null;
			if (!this.isFullBodyVisible)
			{
				yield break;
			}
		}
		elapsed = 0f;
		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;
			if (elapsed > duration)
			{
				elapsed = duration;
			}
			progress = elapsed / duration;
			for (int j = 0; j < this.bodyRenderers.Count; j++)
			{
				this.bodyRenderers[j].material.color = Color.Lerp(Color.red, Color.gray, progress);
			}
			yield return null;
			if (!this.isFullBodyVisible)
			{
				yield break;
			}
		}
	}

	public void GetDamage()
	{
		this.waitForAnimation.Pain();
		base.StartCoroutine(this.RedDamage());
	}

	/// <summary>
	/// Ignored while airborne or when the Animator already has IsJump or IsDeath set.
	/// </summary>
	public void Jump()
	{
		if (!this.isGrounded)
		{
			return;
		}
		if (!this.AnimatorController.GetBool("IsJump") && !this.AnimatorController.GetBool("IsDeath"))
		{
			if (!PhotonNetwork.offlineMode)
			{
				this.photonView.RPC("JumpRPC", PhotonTargets.All, new object[0]);
				return;
			}
			this.JumpRPC();
		}
	}

	[RPC]
	private void JumpRPC()
	{
		this.AnimatorController.SetBool("IsJump", true);
		this.isGrounded = false;
		base.StartCoroutine(this.ResetJump());
	}

	/// <summary>
	/// Clears IsJump and marks the character grounded after 0.2 s even if OnGround never arrives,
	/// so isGrounded cannot stay false.
	/// </summary>
	private IEnumerator ResetJump()
	{
		yield return new WaitForSeconds(0.2f);
		this.AnimatorController.SetBool("IsJump", false);
		this.isGrounded = true;
	}

	public void OnGround()
	{
		// Only sends while airborne, so repeated ground contacts do not each send an RPC.
		if (this.isGrounded)
		{
			return;
		}
		if (!PhotonNetwork.offlineMode)
		{
			this.photonView.RPC("OnGroundRPC", PhotonTargets.All, new object[0]);
			return;
		}
		this.OnGroundRPC();
	}

	[RPC]
	private void OnGroundRPC()
	{
		this.isGrounded = true;
		this.waitForAnimation.LandAfterJump();
	}

	public void SetAction(CharacterAnimationEnum action, Vector3 direction)
	{
		// Walk is ignored while airborne. The world direction is turned into local space, so z
		// drives RunDirection and x StrafeDirection in Update; moving straight along the
		// character's facing gives local (0, 0, 1).
		if (!this.isGrounded && action == CharacterAnimationEnum.Walk)
		{
			return;
		}
		this.localMoveDirection = base.transform.InverseTransformDirection(direction);
		this.actionId = (float)action;
	}

	/// <summary>
	/// Undoes the death shader and shadow change made by ChangeMaterialToDestruct.
	/// </summary>
	public void ResurrectShader()
	{
		this.skinnedMeshRenderer.material.shader = this.normalShader;
		this.skinnedMeshRenderer.castShadows = true;
	}

	public void Death()
	{
		// The IsDeath flag keeps a second call from restarting the dissolve.
		if (!this.AnimatorController.GetBool("IsDeath"))
		{
			this.AnimatorController.SetBool("IsDeath", true);
			base.StartCoroutine(this.ChangeMaterialToDestruct());
		}
	}

	/// <summary>
	/// After 0.5 s it spawns the death effect and plays the sound; after 1.53 s more it switches to
	/// the death shader and drives _Visible from 1 to 0 over 0.97 s, tracking the body's height in
	/// _MinHeight; 1.03 s later the effect is destroyed, about 4.03 s after death.
	/// </summary>
	private IEnumerator ChangeMaterialToDestruct()
	{
		yield return new WaitForSeconds(0.5f);
		this.deathFXInstance = UnityEngine.Object.Instantiate(this.deathFX, base.transform.position, base.transform.rotation) as GameObject;
		this.audioPlayer.Play("Death");
		yield return new WaitForSeconds(1.53f);
		this.skinnedMeshRenderer.castShadows = false;
		this.skinnedMeshRenderer.material.shader = this.deathShader;
		this.skinnedMeshRenderer.material.SetFloat("_MinHeight", base.transform.position.y);
		this.skinnedMeshRenderer.material.SetFloat("_Height", 2f);
		this.skinnedMeshRenderer.material.SetFloat("_Border", 0.4f);
		this.skinnedMeshRenderer.material.SetFloat("_Visible", 1f);
		float timeLeft = 0.97f;
		float duration = timeLeft;
		float minVisible = 0f;
		while (timeLeft > 0f)
		{
			timeLeft -= Time.deltaTime;
			// progress runs from 1 down to 0; the last step can dip below 0, and Mathf.Lerp clamps
			// it.
			float progress = timeLeft / duration;
			this.skinnedMeshRenderer.material.SetFloat("_Visible", Mathf.Lerp(minVisible, 1f, progress));
			this.skinnedMeshRenderer.material.SetFloat("_MinHeight", base.transform.position.y);
			yield return null;
		}
		yield return new WaitForSeconds(1.03f);
		UnityEngine.Object.Destroy(this.deathFXInstance);
	}

	public void SetWeaponId(int weaponId)
	{
		this.AnimatorController.SetFloat("WeaponId", weaponId);
		// Applied locally first, then sent to others buffered only for an online view whose owner
		// id is above 0.
		if (this.photonView != null && this.photonView.ownerId > 0 && !PhotonNetwork.offlineMode)
		{
			this.photonView.RPC("SetWeaponIdRPC", PhotonTargets.OthersBuffered, new object[]
			{
				weaponId
			});
		}
	}

	[RPC]
	public void SetWeaponIdRPC(int weaponId)
	{
		this.AnimatorController.SetFloat("WeaponId", weaponId);
	}

	public void Resurrect()
	{
		if (this.AnimatorController.GetBool("IsDeath"))
		{
			this.AnimatorController.SetBool("IsDeath", false);
			base.StartCoroutine(this.ShowResurrectFX());
		}
	}

	/// <summary>
	/// Remote copies wait until characterMotor reports an updated resurrect point before spawning
	/// the effect there; the owner spawns at once. Clearing the flag afterwards makes the next
	/// resurrection wait for a fresh point.
	/// </summary>
	private IEnumerator ShowResurrectFX()
	{
		if (!this.photonView.isMine)
		{
			while (!this.characterMotor.updatedResurrectPoint)
			{
				yield return null;
			}
		}
		UnityEngine.Object.Instantiate(this.RespawnFX, this.characterMotor.resurrectPoint, base.transform.rotation);
		this.characterMotor.updatedResurrectPoint = false;
	}
}

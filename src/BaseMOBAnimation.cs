using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Script, which control playback Animations for BaseMOB
/// </summary>
public class BaseMOBAnimation : Photon.MonoBehaviour
{
	public const string IdleAnimationName = "Base Layer.idle";
	public const string RunAnimationName = "Base Layer.run";
	public const string DeathAnimationName = "Base Layer.dead";
	public const string AttackAnimationName = "Base Layer.attack";
	public const string GetDamageAnimationName = "Base Layer.getdamage";
	public const string JumpAnimationName = "Base Layer.jump";
	
	/// <summary>
	/// Object of animator
	/// </summary>
	public Animator animator;
	public GameObject Highlighter;
	
	private List<MeshRenderer> meshRenderers = null;
	private GameUnitInfo unitInfo;
	
	// Wait, while attack animation playback is ending
	private float AttackAnimationWait = 0;

	// Кэш текстур
	public static Dictionary<string, Texture2D> LocalTextureCache;
	
	private BaseMOBMotor motor;

	/// <summary>
	/// Линия которую рисует объект, если это DrawLine
	/// </summary>
	private DrawLineUnit drawLine;
	private PhotonView updateDrawLinePObject;
	
	private int updateDrawLineToPhotonViewId = -1;
	public int UpdateDrawLineToPhotonViewId
	{
		get
		{
			return updateDrawLineToPhotonViewId;
		}
		set
		{
			if(value != updateDrawLineToPhotonViewId)
			{
				// Only the owner may change the line target. The id must belong to a known
				// PhotonView, or be -1 to clear the line; other values are silently ignored.
				if(photonView.isMine)
				{
					if(GameController.instance.IsPresentPhotonViewId(value) || value == -1)
					{
						if(!PhotonNetwork.offlineMode)
						{
							// Sent to All so the owner applies the change through the same RPC as
							// everyone else. Offline, the method is called directly.
							this.photonView.RPC("UpdateDrawLineToPhotonViewIdRPC", PhotonTargets.All, value);
						}
						else
						{
							UpdateDrawLineToPhotonViewIdRPC(value);
						}
					}
				}
			}
		}
	}
	
	[RPC]
	private void UpdateDrawLineToPhotonViewIdRPC(int newValue)
	{
		updateDrawLineToPhotonViewId = newValue;
		if(newValue >= 0)
		{
			updateDrawLinePObject = PhotonView.Find(newValue);
		}
		else
		{
			updateDrawLinePObject = null;
		}
	}
	
	// MonoBehaviour Functions
	//

	void OnEnable()
	{
		if(unitInfo == null)
		{
			unitInfo = GetComponent<GameUnitInfo>();
		}

		if(motor == null)
		{
			motor = GetComponent<BaseMOBMotor>();
		}

		animator.Play( IdleAnimationName );
		
		// В любом случае нужно загрузить - вдруг объект выключался, каждый кадр проверять бессмысленно
		LoadMeshRenderers();
		
		if(MainMenuController.instance != null || (PausePvEWindow.instance != null && PausePvEWindow.instance.gameObject.activeSelf) )
		{
			animator.SetFloat("IdleParam", 1);
		}
		else
		{
			animator.SetFloat("IdleParam", 0);
		}
	}
	
	private void LoadMeshRenderers()
	{
		// Renderers are gathered once and reused; the list is rebuilt only while empty.
		if(meshRenderers != null && meshRenderers.Count > 0)
		{
			return;
		}
		
		meshRenderers = new List<MeshRenderer>();
		MeshRenderer[] childRenderers = GetComponentsInChildren<MeshRenderer>(true);
		for(int i = 0; i < childRenderers.Length; i++)
		{
			// The pet highlight mesh is excluded so texture swaps and the red damage tint never
			// touch it.
			if(childRenderers[i].gameObject.name != "HighlightOurPet")
			{
				meshRenderers.Add(childRenderers[i]);
				
				// Режим для низких устройств (оптимизация)
				if(Settings.versionLow)
				{
					childRenderers[i].receiveShadows = false;
					childRenderers[i].castShadows = false;
					childRenderers[i].useLightProbes = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Загрузить текстуру для персонажа
	/// </summary>
	public void GradeLevelChange()
	{
		if(motor == null)
		{
			motor = GetComponent<BaseMOBMotor>();
		}
		
		// Grade 0 keeps the model's own texture; only higher grades load a replacement.
		if(motor.gradeLevel == 0)
			return;
		
		LoadMeshRenderers();
		
		// The coroutine runs on a long-lived controller instead of this object, so it is not
		// stopped when this object is disabled.
		if(MainMenuController.instance != null)
		{
			MainMenuController.instance.StartCoroutine(GradeLevelChangeAsync());
		}
		else if(GameController.instance != null)
		{
			GameController.instance.StartCoroutine(GradeLevelChangeAsync());
		}
	}
	
	// Асинхронная загрузка новой текстурки
	IEnumerator GradeLevelChangeAsync ()
	{
		if(unitInfo == null)
		{
			unitInfo = GetComponent<GameUnitInfo>();
		}
		
		// Builds the texture path from the unit name minus its last character plus gradeLevel + 1;
		// for example a unit named "Wolf1" at grade 2 loads "<pathToPref>/Textures/Wolf3". An
		// empty unit name makes Substring throw.
		string texturePath = motor.pathToPref + "/Textures/" + unitInfo.name.Substring(0, unitInfo.name.Length - 1) + ( motor.gradeLevel + 1).ToString();

		if(LocalTextureCache == null)
		{
			LocalTextureCache = new Dictionary<string, Texture2D>();
		}
		
		Texture2D tex = null;
		if(LocalTextureCache.TryGetValue(texturePath, out tex))
		{
			ChangeMainTexture(tex);
		}
		else
		{
			ResourceRequest request = Resources.LoadAsync(texturePath);
			yield return request;
			// The component may be destroyed while the load is pending; Unity's overloaded ==
			// reports a destroyed object as null, so no texture is applied to it.
			if(request.asset == null || this == null)
				yield break;
			
			tex = request.asset as Texture2D;
			
			// Loaded textures are cached only in the main menu or on a non-master client; the
			// master client in a game reloads from Resources each time.
			if(MainMenuController.instance != null || PhotonNetwork.isMasterClient == false)
			{
				// Two coroutines for the same path can both miss the cache and finish loading, so
				// Add is guarded to avoid a duplicate-key exception.
				if(LocalTextureCache.ContainsKey(texturePath) == false)
				{
					LocalTextureCache.Add(texturePath, tex);
				}
			}
			
			ChangeMainTexture(tex);
		}
	}
	
	// Смена физического материала
	void ChangeMainTexture(Texture2D tex)
	{
		for(int i = 0; i < meshRenderers.Count; i ++)
			meshRenderers[i].material.mainTexture = tex;
	}

	void Update()
	{
		if(AttackAnimationWait > 0)
		{
			AttackAnimationWait -= Time.deltaTime;
		}
		
		UpdateDrawLine();
	}
	
	/// <summary>
	/// Играть анимацию эффекта
	/// </summary>
	/// <param name="posA">Where line a</param>
	/// <param name="posB">Where line b</param>
	public void ShowStrikeFX(Vector3 posA, Vector3 posB)
	{
		ManagerFX.instance.PlayEffect(EffectTypes.Strike, (posB + (posA + Vector3.up)) * 0.5f, Vector3.zero, 0, -1);
	}
	
	/// <summary>
	/// Обновление линии ведущей к объекту указанному в UpdateDrawLineToPhotonViewId
	/// </summary>
	private void UpdateDrawLine()
	{
		// The line is removed once the unit's health reaches zero or the target view is gone, and
		// rebuilt whenever the target transform changes.
		if(updateDrawLinePObject != null && unitInfo.hitPoints > 0)
		{
			if(drawLine == null || drawLine.endPosition != updateDrawLinePObject.transform)
			{
				if(drawLine != null)
				{
					drawLine.DestroyLine(true);
				}
				
				drawLine = new DrawLineUnit("line_" + photonView.viewID, transform, updateDrawLinePObject.transform, GameController.instance.lineMOBMaterial);
			}
		}
		else
		{
			if(drawLine != null)
			{
				drawLine.DestroyLine(true);
				drawLine = null;
			}
		}
	}
	
	void OnDestroy()
	{
		if(drawLine != null)
		{
			// On destroy the line is removed with false, unlike the true used during Update.
			drawLine.DestroyLine(false);
			drawLine = null;
		}
	}
	
	/// <summary>
	/// Play crossfade, but waiting for any transition to end before starting crossfade.
	/// </summary>
	/// <param name="state">State.</param>
	/// <param name="transitionTime">Transition time.</param>
	IEnumerator CrossFadeWithWaitTransition(string state, float transitionTime)
	{
		//WaitTimer for late update crossfade animation after start attack animations.
		while (animator.IsInTransition(0))
            yield return null;
		// Crossfading while a transition is running would cut it short, so the fade waits until
		// layer 0 has left its transition.
		animator.CrossFade(state, transitionTime);
	}
	
	// Animations Controlls
	//

	/// <summary>
	///  Set state to Animator to 'Base Layer.idle'
	/// </summary>
	public void Idle()
	{
		// For 2 seconds after Attack, Idle, Run, GetDamage, Jump and a new Attack are all ignored,
		// so the attack clip is not cut off. Death is not blocked.
		if(AttackAnimationWait > 0)
		{
			return;
		}

		// Если уже проигрывается - пропускаем
		if(IsPlaying( IdleAnimationName ) == true || IsPlaying("Base Layer.attack1") || IsPlaying("Base Layer.attack2"))
		{
			return;
		}
		
		// Играем её
		StartCoroutine( CrossFadeWithWaitTransition( IdleAnimationName, 0.1f ) );
		
		if(PhotonNetwork.offlineMode == false)
		{
			photonView.RPC("IdleRPC", PhotonTargets.Others);
		}
	}

	[RPC]
	private void IdleRPC()
	{
		StartCoroutine( CrossFadeWithWaitTransition( IdleAnimationName, 0.1f ) );
	}

	/// <summary>
	/// Set state to Animator to 'Base Layer.run'
	/// </summary>
	public void Run()
	{
		if(AttackAnimationWait > 0)
		{
			return;
		}
		
		// Если уже проигрывается - пропускаем
		if(IsPlaying( RunAnimationName ) == true || IsPlaying("Base Layer.attack1") || IsPlaying("Base Layer.attack2"))
		{
			return;
		}

		// Играем её
		StartCoroutine( CrossFadeWithWaitTransition( RunAnimationName, 0.1f ) );
		
		if(PhotonNetwork.offlineMode == false)
		{
			photonView.RPC("RunRPC", PhotonTargets.Others);
		}
	}

	[RPC]
	private void RunRPC()
	{
		StartCoroutine( CrossFadeWithWaitTransition( RunAnimationName, 0.1f ) );
	}
	
	/// <summary>
	/// Set state to Animator to 'Base Layer.dead'
	/// </summary>
	public void Death()
	{
		// Играем её
		StartCoroutine( CrossFadeWithWaitTransition( DeathAnimationName, 0.1f ) );
		
		if(PhotonNetwork.offlineMode == false)
		{
			photonView.RPC("DeathRPC", PhotonTargets.Others);
		}
	}

	[RPC]
	private void DeathRPC()
	{
		StartCoroutine( CrossFadeWithWaitTransition( DeathAnimationName, 0.1f ) );
	}
	
	/// <summary>
	/// Set state to Animator to 'Base Layer.attack'
	/// </summary>
	/// <param name="index">index of Attack animation</param>
	public void Attack(int index, bool superability = false)
	{
		if(AttackAnimationWait > 0)
		{
			return;
		}

		// Animator states are named attack1, attack2 and so on. The index must match an existing
		// state or the crossfade finds nothing to play.
		string animationName = AttackAnimationName + index;
		if(superability == true)
		{
			animationName = "Base Layer.attackSuperAbility";
		}

		// Play
		StartCoroutine( CrossFadeWithWaitTransition( animationName, 0.1f ) );
		
		if(PhotonNetwork.offlineMode == false)
		{
			// Only the index and flag are sent, so remote clients rebuild the same state name.
			// Remote clients do not start the 2-second block.
			photonView.RPC("AttackRPC", PhotonTargets.Others, index, superability);
		}
		
		AttackAnimationWait = 2;
	}

	[RPC]
	private void AttackRPC(int index, bool superability)
	{
		string animationName = AttackAnimationName + index;
		if(superability == true)
		{
			animationName = "Base Layer.attackSuperAbility";
		}
		
		// Play
		StartCoroutine( CrossFadeWithWaitTransition( animationName, 0.1f ) );
	}
	
	/// <summary>
	/// Set state to Animator to 'Base Layer.getdamage'
	/// </summary>
	public void GetDamage()
	{
		if(AttackAnimationWait > 0)
		{
			return;
		}

		// Уже проигрывается
		if(IsPlaying("Base Layer.attack1") || IsPlaying("Base Layer.attack2"))
		{
			// Не проигрываем
		}
		else
		{
			// Play
			StartCoroutine( CrossFadeWithWaitTransition( GetDamageAnimationName, 0.1f ) );
		}

		// The red flash runs even when an attack is playing and the damage clip is skipped. This
		// is local only, with no RPC.
		StartCoroutine( RedDamage());
	}
	
	/// <summary>
	/// Set state to Animator to 'Base Layer.jump'
	/// </summary>
	public void Jump()
	{
		if(AttackAnimationWait > 0)
		{
			return;
		}

		// Уже проигрывается
		if(IsPlaying(JumpAnimationName))
		{
			return;
		}

		// Play
		StartCoroutine( CrossFadeWithWaitTransition( JumpAnimationName, 0.1f ) );

		if(PhotonNetwork.offlineMode == false)
		{
			photonView.RPC("JumpRPC", PhotonTargets.Others);
		}
	}

	[RPC]
	private void JumpRPC()
	{
		StartCoroutine( CrossFadeWithWaitTransition( JumpAnimationName, 0.1f ) );
	}
	
	public bool IsPlaying(string stateName, int layerIndex = 0)
	{
		return animator.GetCurrentAnimatorStateInfo( layerIndex ).IsName(stateName);
	}
	
	IEnumerator RedDamage ()
	{
		float ttl;
		// This value is always overwritten with 0.15 before use, so each fade lasts 0.15 seconds.
		float transTime = 0.075f / 2;
		float currentTime = 0;
		
		if(meshRenderers != null)
		{
			currentTime = 0;
			transTime = 0.15f;
			ttl = 0;

			while(ttl < transTime)
			{	
				ttl += Time.deltaTime;
				// Clamping ensures the last frame lands exactly on red, or exactly on gray for the
				// second loop.
				if (ttl > transTime)
					ttl = transTime;
				currentTime = ttl / transTime;
				
				for(int i = 0; i < meshRenderers.Count; i ++)
				{
					// Writing to .material gives each renderer its own material instance, so the
					// tint does not spread to other units that share the material.
					meshRenderers[i].material.color = Color.Lerp(Color.gray, Color.red, currentTime);					
				}
				yield return null;
			}
			
			ttl = 0;
			currentTime = 0;
			while(ttl < transTime)
			{
				ttl += Time.deltaTime;
				if (ttl > transTime)
					ttl = transTime;
				currentTime = ttl / transTime;
				
				for(int i = 0; i < meshRenderers.Count; i ++)
				{
					// The fade ends at gray, not at the material's previous color.
					meshRenderers[i].material.color = Color.Lerp(Color.red, Color.gray, currentTime);					
				}
				yield return null;
			}
		}
	}
}

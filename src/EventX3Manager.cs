using System;
using UnityEngine;

/// <summary>
/// The x3 event: while it is on, bought coins and crystals count three times. It ends when its time
/// runs out or when it is ended from outside; EventX3Updated is raised when it starts or ends.
/// </summary>
public class EventX3Manager : MonoBehaviour
{
	public static EventX3Manager Instance;

	public static event Action EventX3Updated;

	public bool isActive = false;

	// Length of the event, in seconds, counted from the start of the game.
	public long durationSeconds = 0;

	private float endTime;

	// The state last told through EventX3Updated, so that an end set from outside (the x3 banner's close) is told too.
	private bool toldActive;

	/// <summary>
	/// Seconds left until the event ends.
	/// </summary>
	public long timeToEnd
	{
		get
		{
			return isActive ? (long)Mathf.Max(0f, endTime - Time.realtimeSinceStartup) : 0;
		}
	}

	void Awake()
	{
		// The first stays, kept with the bank across scene loads; a later scene's one goes with its bank.
		if (Instance == null)
		{
			Instance = this;
		}
	}

	void Start()
	{
		endTime = Time.realtimeSinceStartup + durationSeconds;
		toldActive = isActive;
		RaiseUpdated();
	}

	void Update()
	{
		if (isActive && timeToEnd <= 0)
		{
			isActive = false;
		}
		if (isActive != toldActive)
		{
			toldActive = isActive;
			RaiseUpdated();
		}
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	private void RaiseUpdated()
	{
		if (EventX3Updated != null)
		{
			EventX3Updated();
		}
	}
}

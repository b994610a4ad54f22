/*
 * Syncs a networked player's pose over Photon. The owner writes its position, rotation, a one-shot
 * teleport flag and the shadow state. Remote copies store received poses in a four-slot ring
 * buffer stamped with PhotonNetwork.time. Each frame they interpolate between the two snapshots
 * around the current time minus a delay, and extrapolate briefly when no snapshot is newer. A
 * teleport snaps the avatar and refills the buffer. With isChangedState off, the avatar just eases
 * toward the last pose received.
 */
using UnityEngine;

public class SyncPlayer : Photon.MonoBehaviour
{
	public GameObject shadow;

	
	private Transform ourAvatar;
	
	
	public bool isTeleport;
	public bool isChangedState;
	private Vector3 myPos;
	private Quaternion myRot;

	private struct MovementState
	{
		public Vector3 pos;
		public Quaternion rot;
		public Quaternion headRot;
	}

	/// <summary>
	/// Keep track of some basic movement data so speed and extrapolation can be executed.
	/// </summary>
	private struct MovementHistoryEntry
	{
		public MovementState state;
		/// <summary>
		/// The timestamp when we received this data
		/// </summary>
		public double timestamp;
	}


	/// <summary>
	/// Keep track of a few of the most recents positions / rotations so we can always lerp.
	/// </summary>
	private MovementHistoryEntry[] movementHistory;
	/// <summary>
	/// Slot of the newest snapshot.
	/// </summary>
	private int currStepMovement = 0;

	/// <summary>
	/// How far behind the network time the interpolation runs.
	/// </summary>
	private double interpolationDelay = 0;

	private bool isVisible = false;

	private Vector3 targetPosition;
	/// <summary>
	/// The unit's speed based on the recent positions we received and their timestamp.
	/// </summary>
	private Vector3 estimatedSpeed;
	/// <summary>
	/// Seconds spent extrapolating. It stops at 0.5 and resets whenever interpolation succeeds.
	/// </summary>
	private float lowPassFilter;
	private int targetPositionStep = -1;

	#region Sta huk pos

	private void Awake()
	{
		// Sets the global send interval. Start derives the interpolation delay from it.
		PhotonNetwork.sendInterval = 15;

		ourAvatar = transform;

		movementHistory = new MovementHistoryEntry[4];

		if (!photonView.isMine)
		{
			// Seeds remote copies with two snapshots at time 0, so the buffer holds a valid pose
			// before any data arrives.
			AddNewSnapshot(transform.position, transform.rotation, 0);
			AddNewSnapshot(transform.position, transform.rotation, 0);
		}

		this.isChangedState = true;
		if (this.photonView == null || this.photonView.observed != this)
		{
			Debug.LogWarning(this + " is not observed by this object's photonView!");
		}
	}

	void Start()
	{
		if (MainMenuController.instance != null)
		{
			enabled = false;
		}

		// With sendInterval 15 this is 2/15, about 0.133 s behind network time.
		interpolationDelay = 2d / PhotonNetwork.sendInterval;
	}

	private void Update()
	{
		// The owner's transform is driven locally; only remote copies are moved here.
		if (photonView.isMine)
			return;
		
		if (!isChangedState)
		{
			ourAvatar.position = Vector3.Lerp(ourAvatar.position, myPos, Time.deltaTime * 5);
			ourAvatar.rotation = Quaternion.Lerp(ourAvatar.rotation, myRot, Time.deltaTime * 5);
		}
		else
		{
			double timeToReachGoal = PhotonNetwork.time - interpolationDelay;
			UpdateTransformUsingHistory(timeToReachGoal);
		}

		if (shadow != null )
		{
			shadow.SetActive ( isVisible );
		}
	}

	#endregion
	
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			// We own this player: send the others our data
			stream.SendNext(ourAvatar.position);
			
			stream.SendNext(ourAvatar.rotation);
			
			stream.SendNext(isTeleport);

			// Cleared after one send, so a teleport is reported in a single update.
			if (isTeleport)
				isTeleport = false;

			if ( shadow != null )
			{
				stream.SendNext ( shadow.activeSelf );
			}
		}
		else
		{
			myPos = (Vector3)stream.ReceiveNext();
			myRot = (Quaternion)stream.ReceiveNext();
			isTeleport = (bool)stream.ReceiveNext();

			if (shadow != null )
			{
				isVisible = (bool)stream.ReceiveNext();
			}

			if (this.isChangedState)
			{
				if (!this.isTeleport)
				{
					AddNewSnapshot(myPos, myRot, PhotonNetwork.time);
				}
				else
				{
					// Snaps the avatar and fills every slot with the teleport pose, so whichever
					// pair interpolation picks lands on it.
					ourAvatar.position = myPos;

					for (int i = 0; i < movementHistory.Length; i ++)
					{
						AddNewSnapshot (myPos, myRot, PhotonNetwork.time - i);
					}
				}
			}
		}
	}

	
	/// <summary>
	/// Advances before writing, wrapping 3 to 0, so currStepMovement always points at the newest
	/// entry.
	/// </summary>
	void AddNewSnapshot(Vector3 position, Quaternion rotation, double timestamp)
	{
		currStepMovement ++;
		
		if (currStepMovement > movementHistory.Length - 1)
			currStepMovement = 0;

		movementHistory [currStepMovement].state.pos = position;
		movementHistory [currStepMovement].state.rot = rotation;
		movementHistory [currStepMovement].timestamp = timestamp;
	}
	
	void UpdateTransformUsingHistory(double timeToReachGoal)
	{
		// x becomes the newest snapshot older than the goal time, and y the snapshot just after
		// it. If none is older, x stays -1 and the code extrapolates.
		int x = -1;
		int y = currStepMovement;
		int tempIndex = currStepMovement;

		if (--tempIndex < 0)
			tempIndex = movementHistory.Length - 1;


		// Walks backward from the slot before the newest one and stops on returning to the newest,
		// so the newest slot is never chosen as x.
		while (tempIndex != currStepMovement)
		{
			if (movementHistory[tempIndex].timestamp < timeToReachGoal)
			{
				x = tempIndex;
				break;
			}
			y = tempIndex;
			tempIndex = tempIndex - 1;
			if (tempIndex < 0)
				tempIndex = movementHistory.Length - 1;
		}

		if (x != -1 && y != -1)
		{
			double x_timestamp = movementHistory[x].timestamp;
			double y_timestamp = movementHistory[y].timestamp;
			
			// Normalized progress between the two stored states.
			float lerpProgress = (float)((timeToReachGoal - x_timestamp) / (y_timestamp - x_timestamp));
			
			// Speed estimated from the two states, used for extrapolation when no newer state is available.
			estimatedSpeed = (movementHistory[y].state.pos - movementHistory[x].state.pos) / (float)(y_timestamp - x_timestamp);
			lowPassFilter = 0;
			
			targetPositionStep = y;
			
			targetPosition = Vector3.Lerp(movementHistory[x].state.pos, movementHistory[y].state.pos, lerpProgress);
			
			ourAvatar.rotation = Quaternion.Lerp(movementHistory[x].state.rot, movementHistory[y].state.rot, lerpProgress);
			
		}
		else
		{
			// We have no state to lerp towards anymore: keep moving with the last estimated speed for a short time.
			
			if (lowPassFilter < 0.5f)
			{
				lowPassFilter += Time.deltaTime;
				// Moves the target along the last estimated velocity for at most 0.5 s of
				// accumulated time.
				targetPosition = targetPosition + estimatedSpeed  * Time.deltaTime;
			}
		}
		
		MoveToTarget();
	}

	private void MoveToTarget()
	{
		Vector2 targetXZ = new Vector2(targetPosition.x, targetPosition.z);
		Vector2 avatarXZ = new Vector2(ourAvatar.position.x, ourAvatar.position.z);
		// Squared horizontal distance. The 0.25 and 20 limits are 0.5 and about 4.47 units.
		float targetDistance = (avatarXZ - targetXZ).sqrMagnitude;
		
		
		float targetHeight = Mathf.Abs(targetPosition.y-ourAvatar.position.y);
		
		float newHeight = ourAvatar.position.y;
		
		// Horizontal position snaps when very close or far off, and otherwise moves toward the
		// target by at most 40 units.
		if (targetDistance < 0.25f || targetDistance > 20)
		{
			avatarXZ = targetXZ;
		}
		else
		{
			avatarXZ = Vector2.MoveTowards(avatarXZ, targetXZ, 40);
		}
		
		// Height snaps under 2 or over 20 units of difference, and otherwise moves at 100 units
		// per second.
		if (targetHeight < 2f || targetHeight > 20)
		{
			newHeight = targetPosition.y;
		}
		else
		{
			newHeight = Mathf.MoveTowards(newHeight, targetPosition.y, Time.deltaTime * 100.0f);
		}
		
		ourAvatar.position = new Vector3(avatarXZ.x, newHeight, avatarXZ.y);
	}
}

using UnityEngine;

/// <summary>
/// The match camera, a third-person orbit around cameraPivot (set by CharacterModeTPS). The
/// player's drag arrives each frame as controlVector (x turns, y tilts) while isDragging is set;
/// in StandartMode the camera sits distance behind the pivot. LayerCast holds the layers that
/// aiming and ground rays hit.
/// </summary>
public class RPG_Camera : MonoBehaviour
{
	public static RPG_Camera instance;

	public Camera cam;
	public Transform cameraPivot;
	public LayerMask LayerCast = -1;

	public bool isDragging;
	public bool StandartMode = true;
	public Vector2 controlVector;

	public float distance = 5f;
	public float minPitch = -30f;
	public float maxPitch = 60f;

	private float yaw;
	private float pitch = 15f;

	void Awake()
	{
		instance = this;
		if (cam == null)
		{
			cam = GetComponent<Camera>();
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void LateUpdate()
	{
		if (isDragging)
		{
			yaw += controlVector.x;
			pitch = Mathf.Clamp(pitch - controlVector.y, minPitch, maxPitch);
		}
		// The drag of one frame is used once.
		controlVector = Vector2.zero;
		if (cameraPivot == null)
		{
			return;
		}
		Quaternion rotation = Quaternion.Euler(pitch, yaw, 0f);
		transform.rotation = rotation;
		transform.position = StandartMode ? cameraPivot.position - rotation * Vector3.forward * distance : cameraPivot.position;
	}
}

using UnityEngine;

/// <summary>
/// Turns its object by rotateAngles (degrees a second) every frame, as on the shop's platforms.
/// </summary>
public class RotateObject : MonoBehaviour
{
	public Vector3 rotateAngles = new Vector3(0f, 30f, 0f);

	void Update()
	{
		transform.Rotate(rotateAngles * Time.deltaTime);
	}
}

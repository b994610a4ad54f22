using UnityEngine;

//This script rotates the gameObject on an arbitrary axis.
public class CFX2_AutoRotate : MonoBehaviour
{
	/// <summary>
	/// Degrees per second about each axis, so the default turns 40 degrees a second around Y.
	/// </summary>
	public Vector3 speed = new Vector3(0,40,0);
		
	void Update ()
	{
		transform.Rotate(speed*Time.deltaTime);
	}
	
}

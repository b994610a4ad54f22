using UnityEngine;

/// <summary>
/// Destroys the game object when it has no childrens
/// </summary>
public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{
	void Update () 
	{
		// Checked every frame, so an object that starts with no children is destroyed at once.
		if(transform.GetChildCount() == 0)
			GameObject.Destroy(this.gameObject);
	}
}

using UnityEngine;

/// <summary>
/// Armour item prefab ("Prefabs/Armors/&lt;id&gt;"): the parts CharacterAnimation moves onto the body
/// bones, the body mesh, and the armour points (base value, multiplied by upgradeMultiple per grade).
/// </summary>
public class Armor : MonoBehaviour
{
	public Transform leftShoulder;
	public Transform rightShoulder;
	public Transform helmet;
	public Transform leftHand;
	public Transform rightHand;
	public Transform leftFoot;
	public Transform rightFoot;

	public SkinnedMeshRenderer armorBody;

	public int armorPoints = 10;
	public float upgradeMultiple = 1.2f;
}

using UnityEngine;

/// <summary>
/// An ability button of the pets window; PetsWindow sorts it into the damage or protection list by
/// the ability's typeHUD.
/// </summary>
public class HUDAbility : MonoBehaviour
{
	public Ability curAbility;
}

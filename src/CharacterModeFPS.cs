/*
 * Adds nothing to the base mode, so every hook stays empty.
 */
using UnityEngine;


public class CharacterModeFPS : CharacterModeBase
{
    public CharacterModeFPS(CharacterMotor mot, CharacterAnimation ca) : base(mot, ca) { }
}

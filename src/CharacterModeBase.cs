/*
 * Base for the character control modes: each mode holds the motor and animation it drives,
 * Activate makes it the motor's current mode, and the per-frame hooks here do nothing until a
 * subclass overrides them.
 */
using UnityEngine;

public class CharacterModeBase
{

    public CharacterAnimation characterAnimation;
    public CharacterMotor motor;
    public Ray rayCrosshair;
    public CharacterModeBase(CharacterMotor mot, CharacterAnimation characterAnimation)
    {
        motor = mot;
        this.characterAnimation = characterAnimation;
    }


    public virtual void Update()
    {

    }
    public virtual void UpdateVertical()
    {

    }


    public virtual void Activate()
    {
        motor.currectCharacterMode = this;
    }
    public virtual void AddDeltaRotation(Vector2 distVector)
    {

    }
    public virtual void LateUpdate()
    {

    }
}

/*
 * Switches the player's pet into offensive mode on press, at most once per second, then pulses the
 * animator flag and marks pet control active in the game window.
 */
using UnityEngine;
using System.Collections;

public class PetAttackButton : BaseGameButton {

    float lastActivationTime=0;
    public Animator PetAttackAnimator;

    public override void OnClickBtn() {
        // The cooldown is checked first; SetMONOffensiveMode runs only if the player exists, and
        // it must return true for the press to count.
        if (Time.time - lastActivationTime > 1f && GameController.ourGameUnitPlayer != null && GameController.ourGameUnitPlayer.characterMotor.SetMONOffensiveMode(null)) {
            lastActivationTime = Time.time;
            PetAttackAnimator.SetBool("start", true);
            StartCoroutine(WaitOneFrame());
            Debug.Log("Pet Attack Mode");
            GameWindow.isTabPetControlActivate = true;
        }
    }

    IEnumerator WaitOneFrame() {
        yield return new WaitForEndOfFrame();
        PetAttackAnimator.SetBool("start", false);
    }

    protected override void Update() {
        base.Update();
    }
}

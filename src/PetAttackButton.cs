using UnityEngine;
using System.Collections;

public class PetAttackButton : BaseGameButton {

    float curTime=0;
    public Animator PetAttackAnimator;

    public override void OnClickBtn() {
        // At most one activation per second, counted only when the mode switch succeeds.
        if (Time.time - curTime > 1f && GameController.ourGameUnitPlayer != null && GameController.ourGameUnitPlayer.characterMotor.SetMONOffensiveMode(null)) {
            curTime = Time.time;
            PetAttackAnimator.SetBool("start", true);
            StartCoroutine(WaiteOneFrame());
            Debug.Log("Pet Attack Mode");
            GameWindow.isTabPetControlActivate = true;
        }
    }

    IEnumerator WaiteOneFrame() {
        yield return new WaitForEndOfFrame();
        PetAttackAnimator.SetBool("start", false);
    }

    protected override void Update() {
        base.Update();
    }
}

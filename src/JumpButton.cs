/*
 * Makes the local player jump on press, only while it exists, has an input controller and has hit
 * points above zero, then pulses the jump animator's start flag for one frame.
 */
using UnityEngine;
using System.Collections;

public class JumpButton : BaseGameButton {

    public Animator JumpAnimator;

    public override void OnClickBtn() {
        if (GameController.ourGameUnitPlayer == null) {
            return;
        }

        if (GameController.ourGameUnitPlayer.characterInputController != null && GameController.ourGameUnitPlayer.gameUnitInfo.hitPoints > 0) {
            GameController.ourGameUnitPlayer.characterInputController.Jump();
            JumpAnimator.SetBool("start", true);
            StartCoroutine(WaitOneFrame());
        }
    }

    IEnumerator WaitOneFrame() {
        yield return new WaitForEndOfFrame();
        JumpAnimator.SetBool("start", false);
    }
}

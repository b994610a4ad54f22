using UnityEngine;
using System.Collections;

public class JumpButton : BaseGameButton {

    public Animator JumpAnimator;

    public override void OnClickBtn() {
        if (GameController.player == null) {
            return;
        }

        if (GameController.player.characterInputController != null && GameController.player.gameUnitInfo.CurrentHealth > 0) {
            GameController.player.characterInputController.Jump();
            JumpAnimator.SetBool("start", true);
            StartCoroutine(WaiteOneFrame());
        }
    }

    IEnumerator WaiteOneFrame() {
        // Resets the bool after the frame so the next press can restart the animation.
        yield return new WaitForEndOfFrame();
        JumpAnimator.SetBool("start", false);
    }
}

/*
 * Fires the local player's weapon on press, shows the fire animator and pulses its start flag for
 * one frame.
 */
using UnityEngine;
using System.Collections;

public class FireButton : BaseGameButton       {
    public Animator FireAnimator;

    public override void OnClickBtn() {
        // Assumes GameController.ourGameUnitPlayer is set; null here would throw.
        if (GameController.ourGameUnitPlayer.characterInputController != null) {
            FireAnimator.gameObject.SetActive(true);
            GameController.ourGameUnitPlayer.characterInputController.Fire();
            FireAnimator.SetBool("start", true);
            // The coroutine clears the flag at the end of this frame, so the animator sees a
            // one-frame pulse.
            StartCoroutine(WaitOneFrame());
        }
    }

    IEnumerator WaitOneFrame() {
        yield return new WaitForEndOfFrame();
        FireAnimator.SetBool("start", false);
    }

    protected override void Update() {
        base.Update();
    }
}

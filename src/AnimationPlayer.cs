/*
 * Drives an Animator between a death state and action 1. CheckDeath flips _isDeath each time it is
 * called. Death cross-fades into the death state over 0.1 seconds and sets IsDeath. NoDeath clears
 * IsDeath and sets ActionId back to 1.
 */
using UnityEngine;

public class AnimationPlayer : MonoBehaviour {
	public Animator AnimatorController;
	public static string AnimationDeath = "Base Layer.Death";

    private bool _isDeath;

	// Use this for initialization
	void Start () {
        AnimatorController.SetInteger("ActionId", 1);
	}

	public void CheckDeath() {
	    if (!_isDeath) {
	        Death();
	    }
	    else {
	        NoDeath();
	    }
	}

    public void Death()
    {
        _isDeath = true;
        AnimatorController.CrossFade(AnimationDeath, 0.1f);
        AnimatorController.SetBool("IsDeath", true);
    }
   
    public void NoDeath()
    {
        _isDeath = false;
        AnimatorController.SetBool("IsDeath", false);
        AnimatorController.SetInteger("ActionId", 1);
    }
}

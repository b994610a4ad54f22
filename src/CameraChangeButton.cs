/*
 * Reuses the base button's touch capture, overriding the click callback with an empty body.
 */
using UnityEngine;

public class CameraChangeButton : BaseGameButton       {


    public override void OnClickBtn() {
    }
}

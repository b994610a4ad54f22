/*
 * Lets the left and right rotate buttons step MainMenuController's pet platform index, +1 for left
 * and -1 for right.
 */
using UnityEngine;

public class PlatformRotateButton : MonoBehaviour
{
    #region Public methods

    public void ChangePetPlatformLeft()
    {
        MainMenuController.instance.ChangePetPlatformIndex(1);
    }

    public void ChangePetPlatformRight()
    {
        MainMenuController.instance.ChangePetPlatformIndex(-1);
    }

    #endregion
}

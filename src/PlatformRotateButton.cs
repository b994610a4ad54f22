using UnityEngine;

/// <summary>
/// Left and right move the platform index in opposite directions, +1 and -1.
/// </summary>
public class PlatformRotateButton : MonoBehaviour
{
    #region Public methods

    public void ChangePetPlatformLeft()
    {
        MainMenuController.mainMenuController.ChangePetPlatformIndex(1);
    }

    public void ChangePetPlatformRight()
    {
        MainMenuController.mainMenuController.ChangePetPlatformIndex(-1);
    }

    #endregion
}

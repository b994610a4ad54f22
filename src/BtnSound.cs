/*
 * Keeps a toggle button and the sound setting in step. Start copies Settings.IsSound onto the
 * button. CheckActive and CheckDeactive set the button, write its state into Settings, then raise
 * checkSound so listeners can react to the new value.
 */
using UnityEngine;

public class BtnSound : MonoBehaviour
{

    public ToggleButton curTgBtn;

    public static event System.Action checkSound;

    void Start()
    {
        curTgBtn.IsActive = Settings.IsSound;
        Debug.Log("BtnSound = "+curTgBtn.IsActive);
    }

    public void CheckActive()
    {
        if (curTgBtn != null)
        {
            curTgBtn.IsActive = true;
            Settings.IsSound = curTgBtn.IsActive;
            Sound();
        }
    }

    public void CheckDeactive()
    {
        if (curTgBtn != null)
        {
            curTgBtn.IsActive= false;
            Settings.IsSound = curTgBtn.IsActive;
            Sound();
        }
    }

    public void Sound()
    {
        // The event is invoked only when it has subscribers, because invoking a null event would
        // throw.
        if (checkSound != null)
        {
            checkSound();
        }
    }
}

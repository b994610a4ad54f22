/*
 * Keeps a toggle button and the music setting in step. Start copies Settings.IsMusic onto the
 * button. CheckActive and CheckDeactive set the button, write its state into Settings, then raise
 * checkMusic so listeners can react to the new value.
 */
using UnityEngine;

public class BtnMusic : MonoBehaviour
{

    public ToggleButton curTgBtn;
    public static event System.Action checkMusic;

    void Start()
    {
        curTgBtn.IsActive = Settings.IsMusic;
        Debug.Log("BtnMusic = "+curTgBtn.IsActive);
    }

    public void CheckActive()
    {
        if (curTgBtn != null)
        {
            curTgBtn.IsActive = true;
            Settings.IsMusic = curTgBtn.IsActive;
            Music();
        }
    }

    public void CheckDeactive()
    {
        if (curTgBtn != null)
        {
            curTgBtn.IsActive = false;
            Settings.IsMusic = curTgBtn.IsActive;
            Music();
        }
    }

    public void Music()
    {
        // The event is invoked only when it has subscribers, because invoking a null event would
        // throw.
        if (checkMusic != null)
        {
            checkMusic();
        }
    }
}

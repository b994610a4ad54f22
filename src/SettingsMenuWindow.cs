using UnityEngine;

/// <summary>
/// The lobby's settings window (sound, music and the other options).
/// </summary>
public class SettingsMenuWindow : BaseWindow
{
}

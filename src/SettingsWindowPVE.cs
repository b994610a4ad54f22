using UnityEngine;

/// <summary>
/// The settings window opened from the PvE pause window.
/// </summary>
public class SettingsWindowPVE : BaseWindow
{
}

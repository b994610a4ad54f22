using UnityEngine;

/// <summary>
/// The window that asks whether to leave the PvE level, opened from the PvE pause window.
/// </summary>
public class ExitPVEWindow : BaseWindow
{
}

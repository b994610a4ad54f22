using UnityEngine;

/// <summary>
/// Holds the path to the expansion (OBB) file. It stays null until the device (or the host) knows it;
/// the preloader waits for it before loading the menu.
/// </summary>
public class DownloadObb : MonoBehaviour
{
	public static string Path;
}

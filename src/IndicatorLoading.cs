using UnityEngine;

/// <summary>
/// The loading indicator: true while a scene or a video is being loaded.
/// </summary>
public class IndicatorLoading : MonoBehaviour
{
	public static bool isInLoading = false;
}

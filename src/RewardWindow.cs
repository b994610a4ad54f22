using UnityEngine;

/// <summary>
/// The window that shows the reward at the end of a match.
/// </summary>
public class RewardWindow : BaseWindow
{
}

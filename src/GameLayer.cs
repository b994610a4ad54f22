/// <summary>
/// Layer numbers the scripts put objects on.
/// </summary>
public static class GameLayer
{
	// The pause window renders the player preview from this layer.
	public const int PausePreview_Layer = 12;
}

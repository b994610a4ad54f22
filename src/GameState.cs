/// <summary>
/// Global match state. The game is played through the multiplayer match (also offline), so the
/// player input works unless this is turned off.
/// </summary>
public static class GameState
{
	public static bool multiplayer = true;
}

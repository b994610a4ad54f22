/// <summary>
/// Shared state of the player input: the hero counts as initialized once our player's unit exists.
/// </summary>
public static class BasePlayerInputController
{
	public static bool isHeroInitialized
	{
		get { return GameController.ourGameUnitPlayer != null; }
	}
}

/// <summary>
/// A unit is a player (or bot) or a pet/mob.
/// </summary>
public enum GameUnitType
{
	Player = 0,
	Pokemon = 1
}

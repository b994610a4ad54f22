/// <summary>
/// The states of a bot's fight loop.
/// </summary>
public enum BotAIModes
{
	LookingForTarget = 0,
	MovingToTarget,
	AttackingTarget
}

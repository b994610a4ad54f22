/// <summary>
/// One queued hit on a DamageReciver: the damage (negative heals) and the attacker's view id (0 for none).
/// </summary>
public class DamageUnit
{
	public int damage;
	public int attacker;
}

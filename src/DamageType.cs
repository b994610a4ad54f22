/// <summary>
/// What a super ability does besides damage: a debuff on the target or a buff on the mob itself.
/// </summary>
public enum DamageType
{
	Damage = 0,
	DamageDebuff,
	DamageBuff
}

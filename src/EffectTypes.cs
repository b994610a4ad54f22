/// <summary>
/// The effects ManagerFX plays; None plays nothing.
/// </summary>
public enum EffectTypes
{
	None = 0,
	Respawn,
	Strike,
	Stun,
	SummonPet,
	DesummonPet,
	StoneBoom
}

/// <summary>
/// Pet (MON) class; the value indexes per-type tables.
/// </summary>
public enum TypeMON
{
	CloseDD = 0,
	RangeDD = 1,
	Tank = 2
}

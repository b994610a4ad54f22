/// <summary>
/// Which experience table a level is read from; the value indexes the tables.
/// </summary>
public enum ExpTableType
{
	Player = 0,
	Pet = 1
}

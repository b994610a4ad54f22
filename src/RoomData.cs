/// <summary>
/// Settings of the current room. Bots run their AI only while botsEnabled is set.
/// </summary>
public static class RoomData
{
	public static bool botsEnabled = true;
}

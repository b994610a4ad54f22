/// <summary>
/// Options of one pooled prefab: how many copies at most (0 = no limit) and whether, when all are in
/// use, the oldest one is taken again.
/// </summary>
public class GamePoolSettings
{
	public bool repeat = false;

	public int maxCount = 0;
}

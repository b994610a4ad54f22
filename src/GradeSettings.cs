using System;

/// <summary>
/// One grade of a shop item: its name, the price of reaching it, and the player level it needs.
/// </summary>
[Serializable]
public class GradeSettings
{
	public string name;
	public string infoText;
	public int price;
	public TypePrice typePrice;
	public int playerMinimumLevel;
}

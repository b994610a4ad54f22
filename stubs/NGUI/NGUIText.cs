// Stand-in for NGUI's NGUIText: only its Alignment enum, which UILabel.alignment takes.
public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}
}

/// <summary>
/// Which hat a skin shows; other values index CharacterAnimation.hats.
/// </summary>
public enum ShowHats
{
	None = 0,
	Cap = 1,
	Hat = 2
}

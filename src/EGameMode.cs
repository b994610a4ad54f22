/// <summary>
/// How the build runs: Release on devices; Test lets the preloader start without the expansion file.
/// </summary>
public enum EGameMode
{
	Release,
	Test
}

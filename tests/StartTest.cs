/*
 * Boots a fresh game and checks that it reaches the Menu scene with the Preloader object gone.
 */
using Xunit;

public class StartTest
{
	[Fact]
	public void TheGameBootsFromScene0ToTheMenu()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			string screen = game.Type("run 3", "show");
			Assert.Contains("scene: 1 Menu", screen);
			Assert.False(game.Read(() => UnityEngine.GameObject.Find("Preloader") != null));
		}
	}
}

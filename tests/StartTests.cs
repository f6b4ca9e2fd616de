/*
 * Checks that a freshly built scene opens on the main menu, with the first car selected and menu
 * music playing.
 */
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void StartShowsMainMenuWithFirstCarAndMenuMusic()
	{
		string shown = Run("frames 5\nshow");

		Assert.Contains("MainMenu/Play: Play", shown);
		// The in-game HUD should not appear before a run has started.
		Assert.DoesNotContain("InGameHUD", shown);
		Assert.Equal("Sedan", player.playerCar.name);
		Assert.True(engine.audioManager.mainMenuMusic.isPlaying);
	}
}

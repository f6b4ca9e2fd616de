/*
 * Runs the game to its end-of-run screens: each EndOfRunTests test starts a run, crashes to Game
 * Over and checks what the panel shows, what is saved and where Retry, Close and Rate lead.
 * PauseTests covers pausing, the Home button, the frame-time overlay and colour correction, and
 * the road preview. Both classes use the engine and player from SceneTest and steer them with text
 * scripts of frames, clicks and keys. The panels are read back through show, whose lines take the
 * form Panel/child: text.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EndOfRunTests : SceneTest
{
	/// <summary>
	/// The shared start for the end-of-run tests: 30 frames of driving come before the crash, and
	/// the Game Over screen text is returned for the callers to search.
	/// </summary>
	string RunToGameOver()
	{
		StartRun();
		Run("frames 30");
		return CrashToGameOver();
	}

	[Fact]
	public void GameOverShowsTheRunAndSavesItToTheCarsStats()
	{
		// The bank is set before the run so the panel's coin total (40) can be told apart from
		// this run's coins, which stay at 0 because no pickups are placed.
		engine.Data.coinCount = 40;
		string shown = RunToGameOver();
		// Read after the crash, so this is the final distance. The total equals it because the
		// test has had no earlier run.
		int distance = player.CurrentDistance;
		Assert.Contains("GameOver/gameOverCurrentDistance: " + distance + " m", shown);
		Assert.Contains("GameOver/gameOverTotalDistance: " + distance + " m", shown);
		Assert.Contains("GameOver/gameOverCoinCount: $ 0", shown);
		Assert.Contains("GameOver/currentCoinCoint: 40", shown);
		// GameData.Load reads the save back, so these checks show the run was written out and not
		// only held in engine.Data. The single crash counts once in crashes_one_run.
		CarStatsStruct saved = GameData.Load().GetCarData("Sedan");
		Assert.Equal(distance, saved.distanceOneRun);
		Assert.Equal(1, saved.crashes_one_run);
		Assert.False(engine.InGame);
	}

	[Fact]
	public void RetryStartsANewRunAndCloseReturnsToTheMenu()
	{
		RunToGameOver();
		// Retry must put the game straight back into a run, with the player running to the car and
		// the HUD on screen.
		string shown = Run("click GameOver.RetryGame\nframes 2\nshow");
		Assert.True(engine.InGame && player.runningToCar);
		Assert.Contains("InGameHUD/", shown);

		// 50 frames let the new run get going before the second crash.
		Run("frames 50");
		CrashToGameOver();
		// Close returns to the menu, swaps the in-game music for the menu music and sets the
		// distance back to 0.
		shown = Run("click GameOver.CloseGameOver\nframes 2\nshow");
		Assert.Contains("MainMenu/Play", shown);
		Assert.True(engine.audioManager.mainMenuMusic.isPlaying);
		Assert.False(engine.audioManager.inGameMusic.isPlaying);
		Assert.Equal(0, player.CurrentDistance);
	}

	[Fact]
	public void RateOpensTheStorePageAndMarksTheGameRated()
	{
		// The first Game Over shows the purchase offer at $0.99.
		Assert.Contains("GameOver/PurchaseUI/itemPrice: $0.99", RunToGameOver());
		string log = Logged("click GameOver.Rate");
		// AmazonBuild is flipped between the two clicks, so Rate opens each store scheme in turn
		// and the rated flag is saved.
		engine.AmazonBuild = true;
		log += Logged("click GameOver.Rate");
		Assert.Contains("OpenURL: market://", log);
		Assert.Contains("OpenURL: amzn://", log);
		Assert.True(GameData.Load().rated);

		// After Rate has been clicked, a later Game Over no longer shows the purchase item price.
		Run("click GameOver.RetryGame\nframes 50");
		Assert.DoesNotContain("GameOver/PurchaseUI/itemPrice", CrashToGameOver());
	}
}

public class PauseTests : SceneTest
{
	[Fact]
	public void EscapeAndThePauseButtonStopTimeAndSound()
	{
		StartRun();
		// Escape pauses the game, which brings both the time scale and the listener volume down to
		// 0.
		string shown = Run("key Escape\nframes 2\nshow");
		int distance = player.CurrentDistance;
		Assert.True(engine.paused);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		Assert.Contains("InGameHUD/pausePanel: Paused", shown);
		// While paused, a right-arrow press and 30 frames change neither the distance nor the
		// lane, which stays at the starting lane 3.
		Run("key RightArrow\nframes 30");
		Assert.Equal(distance, player.CurrentDistance);
		Assert.Equal(3, player.CurrentLane);

		// The HUD pause button resumes the game: the volume returns to 1 and the distance grows
		// again.
		Run("click InGameHUD.pauseClicked\nframes 30");
		Assert.False(engine.paused);
		Assert.Equal(1, AudioListener.volume);
		Assert.True(player.CurrentDistance > distance);

		// Going to the background pauses the game without any key or click.
		Run("background\nframes 1");
		Assert.True(engine.paused);
	}

	[Fact]
	public void HomeEndsTheRunAndShowsTheMainMenu()
	{
		StartRun();
		// Home is clicked from the pause panel. It must end the run, leave pause and set the time
		// scale back to 1.
		string shown = Run("key Escape\nframes 2\nclick InGameHUD.HomeClicked\nframes 2\nshow");
		Assert.False(engine.InGame || engine.paused);
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("MainMenu/Play", shown);
		Assert.DoesNotContain("InGameHUD/", shown);
		Assert.True(engine.audioManager.mainMenuMusic.isPlaying);
		// The distance of the ended run is added to the car's saved total on the way out.
		Assert.True(engine.Data.GetCarData("Sedan").totalDistance > 0);
	}

	[Fact]
	public void OverlayAndColourCorrectionRunEveryFrame()
	{
		Run("frames 3");
		// The overlay's last label gives the frame time in milliseconds, with the fps in brackets.
		Assert.Matches(@"ms \(\d+ fps\)", GUI.lastLabel);
		var effect = Active<ColorCorrectionEffect>();
		// The effect's material is not public, so reflection reads it to check that the ramp
		// texture is bound as _RampTex.
		var material = (Material)typeof(ImageEffectBase).GetProperty("material", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(effect);
		Assert.Same(effect.textureRamp, material.GetTexture("_RampTex"));
	}

	[Fact]
	public void PreviewLaysTheRoadWithNoGameRunning()
	{
		// generatePreview is called with no run started: every piece must be active, and the road
		// must reach x between 100 and 140.
		engine.prefabManager.generatePreview();
		var pieces = engine.prefabManager.Pool.Prefabs;
		Assert.NotEmpty(pieces);
		Assert.All(pieces, p => Assert.True(p && p.activeInHierarchy));
		Assert.InRange(pieces.Max(p => p.transform.position.x), 100, 140);
		Assert.False(engine.InGame);
	}
}

/*
 * Runs the main menu. Each show replays a scale-in of the main buttons plus a slide-in of the
 * reward-ad coin button, and the button handlers queue an engine event for the next screen before
 * hiding the menu. The coin button is shown only when the incentivisedVideoZone placement is
 * ready. A finished reward ad credits 500 coins and saves. Helpers measure time elapsed since a
 * stored file-time stamp to gate watching.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Game;

public class MainMenu:PanelBase
{	
	public Button coinButton;
	private bool quitShowing = false;
	private bool impressionShowing = false;
	private bool enabled = false;
	public GameObject[] googleOnly;
	static Action<ShowResult> ao;
	bool triedToRate = false;
	public Button[] mainButtons;
	UTweenSquence sequenceShow;
	public RectTransform showPosition;
	public RectTransform hidePosition;

	public override void DoInitialize ()
	{
		// The sequence holds one scale tween per main button, in array order, pulsing from 0 to 1,
		// followed by the coin button's move from hidePosition to showPosition.
		sequenceShow = new UTweenSquence ();
		foreach (Button button in mainButtons)
		{
			UTweenScale scaleOut = new UTweenScale(button.transform as RectTransform, 0.1f, 0.3f);
			scaleOut.PulseTo (0f, 1f);
			sequenceShow.AddTween (scaleOut);
		}

		UTweenMove move = new UTweenMove (coinButton.transform as RectTransform, 0, 1);
		move.PulseTo (hidePosition.anchoredPosition, showPosition.anchoredPosition);

		sequenceShow.AddTween (move);
	}

	public override void DoUpdate (float delta)
	{
		if (gameObject.activeSelf && Input.GetKeyUp (KeyCode.Escape) && 
			gameObject.activeSelf && !impressionShowing && !quitShowing) {
		}
	}
			
	public override void HandleShowMainMenu (GameEvent gameEvent)
	{
		GameEngine.engine.achievementManager.CheckMissionIndex ();
		foreach (GameObject go in googleOnly) {
			// googleOnly objects are visible only when the engine's AmazonBuild flag is false.
			go.SetActive (!GameEngine.engine.AmazonBuild);
		}

		coinButton.gameObject.SetActive (Advertisement.IsReady ("incentivisedVideoZone"));

		Show ();

		// Scales and the coin button's position are set to the tweens' start values before the
		// replay, so the first frame matches where the animation begins.
		foreach (Button button in mainButtons) {
			button.transform.localScale = Vector3.zero;
		}
		(coinButton.transform as RectTransform).anchoredPosition = hidePosition.anchoredPosition;

		// The sequence is ended, reset and requeued on every show.
		sequenceShow.EndTween ();
		sequenceShow.ResetTween ();
		GameEngine.engine.uiManager.tweenEngine.AddTweenAction (sequenceShow);
	}

	public void PlayNewGame ()
	{
		if (!impressionShowing)
		{
			GameEngine.engine.AddSimpleEventToQueue (GameEvent.GameEventType.START_GAME_NEW);
			Hide ();
		}
	}

	public void Cars ()
	{
		if (!impressionShowing)
		{
			GameEngine.engine.AddSimpleEventToQueue (GameEvent.GameEventType.SHOW_CARS);
			Hide ();
			GameEngine.engine.audioManager.ButtonPressed.Play ();
		}
	}

	public void InAppPurchases()
	{
		GameEngine.engine.AddSimpleEventToQueue (GameEvent.GameEventType.SHOW_IN_APP_PURCHASES);
		Hide ();
		GameEngine.engine.audioManager.ButtonPressed.Play ();
	}

	//Ad Stuff !!

	TimeSpan GetTimeSince(long lastTime)
	{
		// lastTime is a Windows file time converted to local time, so the difference is measured
		// against local DateTime.Now.
		DateTime impressionTimeDT = DateTime.FromFileTime (lastTime);
		return DateTime.Now.Subtract (impressionTimeDT);
	}

	string GetRemainingTimeAsString(long lastTime)
	{
		TimeSpan sinceImpression = GetTimeSince (lastTime);

		// Counts down from 4:59:59 using the Hours, Minutes and Seconds components; e.g. 1 h 20
		// min 5 s elapsed gives "3 : 39 : 54".
		return "" + (4-sinceImpression.Hours) + " : " + (59-sinceImpression.Minutes) + " : " + (59-sinceImpression.Seconds);
	}

	public bool CanWatch(long lastTime)
	{
		// -1 marks that no earlier view is recorded and allows watching at once.
		if(lastTime == -1)
		{
			return true;
		}
		TimeSpan sinceImpression = GetTimeSince (lastTime);

		// Days > 0 covers 24 h or more, since Hours wraps to 0–23; otherwise at least 5 whole
		// hours are needed, e.g. 4 h 59 min returns false.
		return sinceImpression.Days > 0 || sinceImpression.Hours > 4;
	}

	public void ShowRewardAd()
	{
		if (Advertisement.IsReady ("incentivisedVideoZone")) {
			
			// Hidden before the ad starts so it can't be pressed twice; HandleShowMainMenu shows
			// it again on the next visit if an ad is ready.
			coinButton.gameObject.SetActive(false);

			Advertisement.Show ("incentivisedVideoZone", new ShowOptions {
				resultCallback = result =>
				{
					// Skipped or failed views give nothing; only Finished credits the coins, shows
					// a message, plays a sound and persists through Data.Save.
					if (result != ShowResult.Finished) return;
					GameEngine.engine.Data.coinCount += 500;
					GameEngine.engine.AddSimpleEventMessageToQueue (GameEvent.GameEventType.SHOW_PLAYER_MESSAGE,"500 Extra Coins!!");
					GameEngine.engine.audioManager.CarBought.Play();
					GameEngine.engine.Data.Save ();
				}
			});
		}
	}
	
	public void Achievements()
	{
		if(!impressionShowing) {
		}
	}
	
	public void ShowMissions()
	{		
		if(!impressionShowing) {
			GameEngine.engine.AddSimpleEventToQueue (GameEvent.GameEventType.SHOW_MISSION_MENU);
			Hide ();
			GameEngine.engine.audioManager.ButtonPressed.Play ();
		}
	}
	
	void ShowLeaderBoard ()
	{
	}
	
	public void ShowAchivements()
	{	
		GameEngine.engine.achievementManager.SubmitGoogleAchievements ();
	}
	
}

/*
 * Drives the in-game heads-up display: coin and distance readouts, a pause toggle and floating
 * coin-gain labels. Pausing mutes AudioListener, freezes Time.timeScale, swaps the pause and
 * in-game sub-panels and sets the engine's paused flag; unpause reverses all four. The Escape key,
 * the pause button and app suspension all route through pause. Game-start events show the HUD and
 * a wreck hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Game;

public class InGameHUD : PanelBase
{
	public Button PauseButton;
	public Sprite pausedSprite;
	public Sprite playSprite;
	public Text coinCount;
	public Text currentDistance;
	public GameObject addition;
	public GameObject pausePanel;
	public GameObject ingamePanel;
	public GameObject instructions;
	
	public override void DoInitialize ()
	{
		pausePanel.SetActive (false);
		Hide ();
	}
	
	public override void DoUpdate (float delta)
	{		
		if (gameObject.activeSelf) {
			coinCount.text = ("" + GameEngine.engine.player.coinNumber);
			// Negative distances read as "0 m".
			currentDistance.text = GameEngine.engine.player.CurrentDistance < 0 ? "0 m" : (GameEngine.engine.player.CurrentDistance + " m");
			if (Input.GetKeyDown (KeyCode.Escape) && GameEngine.engine.isGameRunning () && GameEngine.engine.player.canMove ())
				pause ();		
		}		
		// Runs even while the HUD is hidden; the instructions show only in game with distance
		// strictly between 5 and 175.
		instructions.SetActive (GameEngine.engine.InGame && GameEngine.engine.player.CurrentDistance > 5 && GameEngine.engine.player.CurrentDistance < 175);
	}
	
	void unpause ()
	{		
		AudioListener.volume = 1;
		pausePanel.SetActive (false);
		ingamePanel.SetActive (true);
		GameEngine.engine.paused = false;
		PauseButton.GetComponent<Image> ().overrideSprite = pausedSprite;
		// Restoring timeScale to 1 resumes time-scaled updates; the paused flag set here is what
		// pauseClicked checks to choose between pause and unpause.
		Time.timeScale = 1;
	}
	
	void pause ()
	{		
		// Pausing is refused outside play, when the player can't move, or while the HUD is hidden,
		// so nothing is frozen behind another screen.
		if (GameEngine.engine.InGame && GameEngine.engine.player.canMove() && gameObject.activeSelf) {
			AudioListener.volume = 0;
			pausePanel.SetActive (true);
			ingamePanel.SetActive (false);
			GameEngine.engine.paused = true;
			PauseButton.GetComponent<Image> ().overrideSprite = playSprite;
			Time.timeScale = 0;
		}
	}
	
	public void pauseClicked ()
	{
		GameEngine.engine.audioManager.ButtonPressed.Play ();
		if (GameEngine.engine.paused)
			unpause ();
		else
			pause ();
	}
	
	public void HomeClicked ()
	{
		Hide ();
		// unpause runs unconditionally, so leaving for the menu never leaves timeScale at 0 or
		// audio muted.
		unpause ();
		GameEngine.engine.AddSimpleEventToQueue (GameEvent.GameEventType.QUIT_IN_GAME);
		GameEngine.engine.AddSimpleEventToQueue (GameEvent.GameEventType.SHOW_MAIN_MENU);
		GameEngine.engine.audioManager.ButtonPressed.Play ();
	}
				
	public override void HandleStartGameNew (GameEvent gameEvent)
	{
		Show ();
		ingamePanel.SetActive(true);
	}
	
	public override void HandleStartGameRetry (GameEvent gameEvent)
	{		
		Show ();
		ingamePanel.SetActive(true);
	}
	
	public override void HandleStartGameContinue (GameEvent gameEvent)
	{
		Show ();
		ingamePanel.SetActive(true);
	}
	
	public override void HandlePlayerWrecked (GameEvent gameEvent)
	{		
		Hide ();
		ingamePanel.SetActive(true);
	}
	
	public override void HandleInGameCoinAddition (GameEvent gameEvent)
	{
		// Clones the template label under the same parent, sets the event message as its text,
		// enables its Animator and destroys the clone 0.4 s later; the template itself stays
		// unchanged.
		GameObject newAddition = (GameObject)Instantiate (addition,addition.transform.position,addition.transform.rotation);
		newAddition.transform.parent = addition.transform.parent;
		newAddition.transform.localScale = Vector3.one;
		newAddition.GetComponent<Text> ().text = gameEvent.message;
		newAddition.GetComponent<Animator> ().enabled = true;
		Destroy (newAddition, 0.4f);
	}
	
	/// <summary>
	/// Unity calls this on suspend and on resume; in both cases it pauses only if play is active.
	/// </summary>
	void OnApplicationPause ()
	{
		if (GameEngine.engine.InGame && GameEngine.engine.player.canMove () && gameObject.activeSelf)
			pause ();
	}
	
}

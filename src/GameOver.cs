/*
 * Shows the game-over screen. On the show event it fills in this run's distance, the car's total
 * distance and the coins, prepares the purchase offer, and slides the panel to anchored position
 * zero. Its buttons queue a retry, or the end-game and main-menu events, or open the store rating
 * page and record that the app was rated.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class GameOver : PanelBase {
	public Text gameOverCurrentDistance;
	public Text gameOverTotalDistance;
	public Text gameOverCoinCount;
	public Text currentCoinCoint;
	
	public DailyWords dailyWordsUI;
	public PurchaseUI purchaseUI;
	

	private int adDeltaCount = 2;
	
	private UTweenMove moveIn;
	
	private Vector2 startPosition;
	
	public override void DoInitialize ()
	{
		// Saved once, so every show restarts the slide from the same spot.
		startPosition = (transform as RectTransform).anchoredPosition;
		
		moveIn = new UTweenMove(transform as RectTransform, 0, 1f);
		moveIn.PulseTo((transform as RectTransform).anchoredPosition, Vector2.zero);
	}
	
	public override void HandleShowGameOver (GameEvent gameEvent)
	{
		ShowGameOverMenu();
		moveIn.ResetTween();
		(transform as RectTransform).anchoredPosition = startPosition;
		GameEngine.engine.uiManager.tweenEngine.AddTweenAction(moveIn);
	}
	

	public override void DoUpdate (float delta)
	{
		if(this.gameObject.activeSelf){
			currentCoinCoint.text = string.Empty+GameEngine.engine.Data.coinCount;
			dailyWordsUI.DoUpDate();
		}
		
		// Refreshed every frame while visible, because getLocalizedPrice returns empty until
		// purchasing has initialized.
		if(!GameEngine.engine.AmazonBuild && this.gameObject.activeSelf){
			purchaseUI.UpdatePrice();
		}
	}
	
	public void RetryGame(){
		Hide();
		GameEngine.engine.AddSimpleEventToQueue(GameEvent.GameEventType.START_GAME_RETRY);
		GameEngine.engine.audioManager.ButtonPressed.Play();
	}
	
	public void Rate(){
		if(!GameEngine.engine.AmazonBuild ){
			Application.OpenURL("market://details?id=com.evrevan.TheGetaway");
		}
		else{
			Application.OpenURL("amzn://apps/android?asin=YOUR_ASIN_HERE");
		}
		GameEngine.engine.Data.RatedApp();
	}
	
	public void CloseGameOver(){
		Hide();
		// END_GAME is queued before SHOW_MAIN_MENU, and the queue delivers them in that order.
		GameEngine.engine.AddSimpleEventToQueue(GameEvent.GameEventType.END_GAME);
		GameEngine.engine.AddSimpleEventToQueue(GameEvent.GameEventType.SHOW_MAIN_MENU);
		GameEngine.engine.audioManager.ButtonPressed.Play();
	}
	
	private void ShowGameOverMenu(){
		Show ();
		
		gameOverCurrentDistance.text = string.Empty+GameEngine.engine.player.CurrentDistance+" m";
		gameOverTotalDistance.text = string.Empty+GameEngine.engine.Data.GetCarData(GameEngine.engine.player.playerCar.name).totalDistance+" m";
		gameOverCoinCount.text = "$ "+GameEngine.engine.player.coinNumber;
		
		
		// When the build flag is set, the offer is hidden instead of filled.
		if(!GameEngine.engine.AmazonBuild){
			purchaseUI.GenerateItem();
		}
		else{
			purchaseUI.gameObject.SetActive(false);
		}
	}	
}

/*
 * Runs the continue offer after the player is wrecked: 1.2 s later the panel scales in and shows a
 * countdown. The player can pay with a free continue or with continueGems items, or can watch a
 * rewarded ad. If the countdown runs out or No is pressed, the panel hides and queues
 * SHOW_GAME_OVER. price and watchedAVideo carry over between offers in one run until
 * HandleShowGameOver resets them. Ad results return through CompleteReward or InCompleteReward; a
 * finished ad turns the button into Play for the next YesClicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using UnityEngine.Advertisements;

public class Continue : PanelBase
{	
	public Text continueButton;
	public Text continueText;
	/// <summary>
	/// Seconds left on the countdown; it stops counting at 0.5, as DoUpdate shows.
	/// </summary>
	private float continueValue = 0;
	
	public Text currentCoinCoint;
	
	public Text priceText;
	
	public Image buttonImage;
	
	public Color redColor;
	public Color normalColor;
	

	
	/// <summary>
	/// Cost in continueGems of the next paid continue. It doubles after each paid continue and
	/// returns to 1 after a free or ad continue, or at game over.
	/// </summary>
	private int price = 1;
	
	public GameObject continueGems;
	
	public Image canisterImage;
	
	private bool watchingVideo;
	private bool watchedAVideo;
	/// <summary>
	/// Set by a finished ad; the next YesClicked then continues without payment.
	/// </summary>
	private bool RewardComplete;
	
	private UTweenScale scaleIn;
	
	public override void DoInitialize ()
	{
		scaleIn = new UTweenScale(transform as RectTransform, 0, 0.5f);
		scaleIn.PulseTo(0f,1f);
	}
	
	public override void DoUpdate (float delta)
	{
		if(this.gameObject.activeSelf){
			if(currentCoinCoint.gameObject.activeSelf){
				currentCoinCoint.text = string.Empty+GameEngine.engine.Data.GetItemCount(continueGems);
			}
			
			// The countdown freezes while an ad plays or after a reward. From 3.9 the label reads
			// 3 until the value drops to 3.0, then 2, then 1. Once it reaches 0.5, about 3.4 s in,
			// the else branch ends the offer.
			if(continueValue > .5f && !watchingVideo && !RewardComplete){
				continueValue -= delta;
			}
			
			if(continueValue > .5f && continueText.gameObject.activeSelf){
				continueText.text = string.Empty + (int)continueValue;
			}
			else if(continueText.gameObject.activeSelf && !watchingVideo && !RewardComplete){
				Hide();
				GameEngine.engine.AddSimpleEventToQueue(GameEvent.GameEventType.SHOW_GAME_OVER);
			}
		}
	}
	
	public override void HandlePlayerWrecked (GameEvent gameEvent)
	{
		// The audio reset undoes any pause left over from an ad.
		Invoke("ShowContinue",1.2f);
		watchingVideo = false;
		AudioListener.pause = false;
		AudioListener.volume = 1f;
	}
	
	public override void HandleShowGameOver (GameEvent gameEvent)
	{
		price = 1; //reset when they get to game over
		
		watchingVideo = false;
		watchedAVideo = false;
		AudioListener.pause = false;
		AudioListener.volume = 1f;
	}
	
	private void ShowContinue(){		
		scaleIn.ResetTween();
		(transform as RectTransform).localScale = Vector3.zero;
		GameEngine.engine.uiManager.tweenEngine.AddTweenAction(scaleIn);
		
		Show();
		RewardComplete = false;
		watchingVideo = false;
		
		// A red button means there is neither a free continue nor enough items for the current
		// price.
		buttonImage.color = GameEngine.engine.player.continuesRemaining > 0 || GameEngine.engine.Data.ItemAmountExist(continueGems, price) ? normalColor : redColor;

		// The label follows the same order YesClicked uses: free continue, then items, then either
		// ad zone if one is ready and no ad was watched this run, else the price.
		if(GameEngine.engine.player.continuesRemaining > 0){
			priceText.text = (1+GameEngine.engine.player.playerCar.continues-GameEngine.engine.player.continuesRemaining)+"/"+
				(GameEngine.engine.player.playerCar.continues)+"  Free";
			priceText.text = "Free";
			canisterImage.gameObject.SetActive(false);
		}
		else if(GameEngine.engine.Data.ItemAmountExist(continueGems, price)){
			priceText.text = string.Empty+price;
			canisterImage.gameObject.SetActive(true);
		}
		else if(Advertisement.IsReady("rewardedVideoZone") && !watchedAVideo){
			priceText.text = "Watch Video";
			canisterImage.gameObject.SetActive(false);
		}
		else if(Advertisement.IsReady("incentivisedVideoZone") && !watchedAVideo){
			priceText.text = "Watch Video";
			canisterImage.gameObject.SetActive(false);
		}
		else{
			priceText.text = string.Empty+price;
			canisterImage.gameObject.SetActive(true);
		}
		// Starting at 3.9 shows 3 first, because the label truncates.
		continueValue = 3.9f;
	}
	
	public void NoClicked()
	{
		Hide();
		GameEngine.engine.AddSimpleEventToQueue(GameEvent.GameEventType.SHOW_GAME_OVER);
	}
	
	public void YesClicked(){
		if(!watchingVideo){
			if(GameEngine.engine.player.continuesRemaining > 0){
				price = 1;
				GameEngine.engine.player.continuesRemaining --;
				GameEngine.engine.AddSimpleEventToQueue(GameEvent.GameEventType.START_GAME_CONTINUE);
				Hide();
			}
			else if(GameEngine.engine.Data.UseItems(continueGems, price)){
				// Once free continues are gone, the first paid continue costs 1, the next 2, then
				// 4.
				price *= 2;
				GameEngine.engine.AddSimpleEventToQueue(GameEvent.GameEventType.START_GAME_CONTINUE);
				Hide();
			}
			else if(RewardComplete){
				price = 1;
				watchingVideo = false;
				AudioListener.pause = false;
				AudioListener.volume = 1f;
				GameEngine.engine.AddSimpleEventToQueue(GameEvent.GameEventType.START_GAME_CONTINUE);
				Hide();
			}
			else if(Advertisement.IsReady("rewardedVideoZone") && !watchedAVideo){
				watchingVideo = true;
				continueValue = 3.9f;
				// The result callback runs later. Refilling continueValue here gives a fresh
				// countdown when the ad returns without a reward.
				Advertisement.Show("rewardedVideoZone", new ShowOptions {
	            	resultCallback = result => {
	           				if (result == ShowResult.Finished) CompleteReward(); else InCompleteReward();
	            		}
	       	 		});
				GameEngine.engine.videoShown = true;
			}
			else if(Advertisement.IsReady("incentivisedVideoZone") && !watchedAVideo){
				watchingVideo = true;
				continueValue = 3.9f;
				Advertisement.Show("incentivisedVideoZone", new ShowOptions {
	            	resultCallback = result => {
	           				if (result == ShowResult.Finished) CompleteReward(); else InCompleteReward();
	            		}
	       	 		});
				GameEngine.engine.videoShown = true;
			}
		}
		// Resets the time scale on every tap, whichever branch ran.
		Time.timeScale = 1f;
	}
	void InCompleteReward(){
		watchingVideo = false;
		AudioListener.pause = false;
		AudioListener.volume = 1f;
	}
	void CompleteReward(){
		// A reward arriving after the panel was hidden is ignored.
		if(this.gameObject.activeSelf){
			AudioListener.pause = false;
			AudioListener.volume = 1f;
			watchingVideo = false;
			watchedAVideo = true;
			RewardComplete = true;
			buttonImage.color = normalColor;
			priceText.text = "Play";
			// A finished ad also grants 50 coins and queues a player message.
			GameEngine.engine.player.coinNumber += 50;
			GameEngine.engine.AddSimpleEventMessageToQueue(GameEvent.GameEventType.SHOW_PLAYER_MESSAGE, "50 Extra Coins!!");
			GameEngine.engine.audioManager.CarBought.Play();
		}
	}
}

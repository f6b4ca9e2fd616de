/*
 * Acts as the UI hub. DoInitialize subscribes one forwarding method per engine event type, then
 * initialises every panel in menus. Each forwarding method hands its event to all panels, so only
 * panels that override the matching PanelBase handler react. DoUpdate first advances the tween
 * engine that panels queue their animations on, then updates each panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

public class MainPanel : MonoBehaviour 
{
	/// <summary>
	/// List order is the order panels are initialised, updated and notified, so when several panels
	/// react to one event the later one acts last.
	/// </summary>
	public List<PanelBase> menus = new List<PanelBase>();

	/// <summary>
	/// Advanced only from DoUpdate below; panels add tween actions to it and never step it
	/// themselves.
	/// </summary>
	public UTweenEngine tweenEngine = new UTweenEngine();

	public void DoInitialize ()
	{					
		// Each event type maps to one forwarding method below; a type not registered here never
		// reaches any panel.
		GameEngine.engine.RegisterForEvents(GameEvent.GameEventType.ACHIEVEMENT_EARNED, 			HandleAchievementEarned);
		GameEngine.engine.RegisterForEvents(GameEvent.GameEventType.ACHIEVEMENT_NOT_EARNED_YET,  	HandleAchievementNotEarnedYet);
		GameEngine.engine.RegisterForEvents(GameEvent.GameEventType.SHOW_MAIN_MENU, 			HandleShowMainMenu);			
		GameEngine.engine.RegisterForEvents(GameEvent.GameEventType.SHOW_GAME_OVER,				HandleShowGameOver);
		GameEngine.engine.RegisterForEvents(GameEvent.GameEventType.START_GAME_NEW,				HandleStartGameNew);
		GameEngine.engine.RegisterForEvents(GameEvent.GameEventType.START_GAME_RETRY,			HandleStartGameRetry);
		GameEngine.engine.RegisterForEvents(GameEvent.GameEventType.START_GAME_CONTINUE, 		HandleStartGameContinue);		
		GameEngine.engine.RegisterForEvents(GameEvent.GameEventType.SHOW_STORE,		 			HandleShowStore);		
		GameEngine.engine.RegisterForEvents(GameEvent.GameEventType.PLAYER_WRECKED,			 	HandlePlayerWrecked);
		GameEngine.engine.RegisterForEvents(GameEvent.GameEventType.PLAYER_RULE_REACHED,		 	HandlePlayerRuleReached);
		GameEngine.engine.RegisterForEvents(GameEvent.GameEventType.SHOW_CARS,					HandleShowCars);
		GameEngine.engine.RegisterForEvents(GameEvent.GameEventType.SHOW_PLAYER_MESSAGE,		HandleShowPlayerMessage);
		GameEngine.engine.RegisterForEvents(GameEvent.GameEventType.DAILY_LETTER_FOUND,			HandleDailyLetterFound);
		GameEngine.engine.RegisterForEvents(GameEvent.GameEventType.SHOW_IN_APP_PURCHASES,		HandleshowInAppPurchases);
		GameEngine.engine.RegisterForEvents(GameEvent.GameEventType.COIN_ADDITION,				HandleInGameCoinAddition);
		GameEngine.engine.RegisterForEvents(GameEvent.GameEventType.SHOW_MISSION_MENU,			HandleShowMissions);

		// Panels initialise after the subscriptions, in list order. Several call Hide in
		// DoInitialize, so they start inactive until an event shows them.
		foreach(PanelBase p in menus)
			p.DoInitialize ();
	}
	
	public void DoUpdate (float delta)
	{	
		// Tweens use Time.deltaTime rather than delta, so when the pause screen sets timeScale to
		// 0 the UI tweens stop too.
		tweenEngine.DoUpdate (Time.deltaTime);
		// Every panel is updated whether active or not. Panels test their own activeSelf where
		// that matters, and ZonePopup relies on this call to switch itself on.
		foreach(PanelBase p in menus)
			p.DoUpdate (delta);
	}

	/// <summary>
	/// Every forwarding method below follows this pattern: all panels receive the event, active or
	/// not, in list order.
	/// </summary>
	void HandleAchievementEarned (GameEvent gameEvent)
	{
		foreach (PanelBase p in menus)
			p.HandleAchievementEarned (gameEvent);
	}

	void HandleAchievementNotEarnedYet (GameEvent gameEvent)
	{
		foreach (PanelBase p in menus)
			p.HandleAchievementNotEarnedYet (gameEvent);
	}
	
	void HandlePlayerRuleReached (GameEvent gameEvent)
	{
		foreach (PanelBase p in menus)
			p.HandlePlayerRuleReached (gameEvent);
	}
	
	void HandleShowMainMenu (GameEvent gameEvent)
	{
		foreach (PanelBase p in menus)
			p.HandleShowMainMenu (gameEvent);
	}

	void HandleShowGameOver (GameEvent gameEvent)
	{
		foreach(PanelBase p in menus)
			p.HandleShowGameOver (gameEvent);
	}

	void HandleStartGameNew (GameEvent gameEvent)
	{
		foreach(PanelBase p in menus)
			p.HandleStartGameNew (gameEvent);
	}

	void HandleStartGameRetry (GameEvent gameEvent)
	{
		foreach(PanelBase p in menus)
			p.HandleStartGameRetry (gameEvent);
	}

	void HandleStartGameContinue (GameEvent gameEvent)
	{
		foreach(PanelBase p in menus)
			p.HandleStartGameContinue (gameEvent);
	}

	void HandleShowStore (GameEvent gameEvent)
	{
		foreach(PanelBase p in menus)
			p.HandleShowStore (gameEvent);
	}
	
	void HandleShowCars (GameEvent gameEvent)
	{
		foreach(PanelBase p in menus)
			p.HandleShowCars (gameEvent);
	}

	void HandlePlayerWrecked (GameEvent gameEvent)
	{
		foreach(PanelBase p in menus)
			p.HandlePlayerWrecked (gameEvent);
	}

	void HandleShowPlayerMessage (GameEvent gameEvent)
	{
		foreach(PanelBase p in menus)
			p.HandleShowPlayerMessage (gameEvent);
	}

	void HandleDailyLetterFound (GameEvent gameEvent)
	{
		foreach(PanelBase p in menus)
			p.HandleDailyLetterFound (gameEvent);
	}

	void HandleshowInAppPurchases (GameEvent gameEvent)
	{
		foreach(PanelBase p in menus)
			p.HandleshowInAppPurchases (gameEvent);
	}

	void HandleInGameCoinAddition (GameEvent gameEvent)
	{
		foreach(PanelBase p in menus)
			p.HandleInGameCoinAddition (gameEvent);
	}

	void HandleShowMissions (GameEvent gameEvent)
	{
		foreach(PanelBase p in menus)
			p.HandleShowMissions (gameEvent);
	}
}

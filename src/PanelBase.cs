/*
 * Base for UI panels driven by MainPanel. The lifecycle hooks and every event handler are empty
 * virtuals, so a subclass overrides only the events it needs. Show and Hide toggle the
 * GameObject's active state, which subclasses read back as their visibility.
 */
using UnityEngine;
using Game;

public class PanelBase : MonoBehaviour
{
	/// <summary>
	/// Called once by MainPanel after its event subscriptions, before any DoUpdate.
	/// </summary>
	public virtual void DoInitialize ()
	{}

	/// <summary>
	/// Called every frame even while the panel is inactive, so overrides that touch visible UI
	/// check activeSelf.
	/// </summary>
	public virtual void DoUpdate (float delta)
	{}

	/// <summary>
	/// Subclasses read gameObject.activeSelf to tell whether they are visible, so overrides should
	/// keep the SetActive call.
	/// </summary>
	public virtual void Show ()
	{
		gameObject.SetActive (true);
	}
		
	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public virtual void HandleShowMainMenu (GameEvent gameEvent) 
	{}

	public virtual void HandleShowMissions (GameEvent gameEvent)
	{}

	public virtual void HandleAchievementEarned (GameEvent gameEvent)
	{}

	public virtual void HandleAchievementNotEarnedYet (GameEvent gameEvent) 
	{}

	public virtual void HandleShowGameOver(GameEvent gameEvent)
	{}

	public virtual void HandleStartGameNew (GameEvent gameEvent)
	{}

	public virtual void HandleStartGameRetry (GameEvent gameEvent)
	{}

	public virtual void HandleStartGameContinue (GameEvent gameEvent)
	{}
	
	public virtual void HandleShowStore (GameEvent gameEvent)
	{}

	public virtual void HandleShowCars (GameEvent gameEvent)
	{}

	public virtual void HandlePlayerWrecked (GameEvent gameEvent)
	{}
	
	public virtual void HandlePlayerRuleReached (GameEvent gameEvent)
	{}

	public virtual void HandleShowPlayerMessage (GameEvent gameEvent)
	{}

	public virtual void HandleDailyLetterFound (GameEvent gameEvent)
	{}

	public virtual void HandleshowInAppPurchases (GameEvent gameEvent)
	{}

	public virtual void HandleInGameCoinAddition (GameEvent gameEvent)
	{}
}

/*
 * Fills the mission panel from the achievement manager's current mission holder and slides it into
 * view. DoInitialize records the panel's resting anchored position and builds one move tween from
 * there to the origin. Each show event refreshes the car, the mission set number and the three
 * slots. It then restarts that tween from the recorded position on the UI manager's tween engine.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class AchiementsUI : PanelBase
{
	public Text carName;
	public Text missionCount;
	public Sprite unlocked;
	public Sprite locked;
	public Image carImage;
	public AchievementSlot slot1, slot2, slot3;
	public PlayerCar anyCar;
	
	UTweenMove moveIn;
	Vector2 startPosition;
	
	public override void DoInitialize ()
	{
		startPosition = (transform as RectTransform).anchoredPosition;
		moveIn = new UTweenMove (transform as RectTransform, 0, 1);
		moveIn.PulseTo ((transform as RectTransform).anchoredPosition, Vector2.zero);
	}

	public override void HandleShowMissions (GameEvent gameEvent)
	{
		MissionHolder missions = GameEngine.engine.achievementManager.GetMissionHolder();
		// missionIdex is zero-based, so index 0 reads as "Mission set 1".
		missionCount.text = "Mission set " + (GameEngine.engine.Data.missionIdex + 1);

		// The pictured car comes from the first achievement's completedCar; when that is null,
		// anyCar is shown instead.
		if (missions.achievement1.completedCar != null)
		{
			carName.text = missions.achievement1.completedCar.dislplayName;
			carImage.overrideSprite = missions.achievement1.completedCar.imageOfCar;
		}
		else
		{
			carName.text = anyCar.dislplayName;
			carImage.overrideSprite = anyCar.imageOfCar;
		}
		slot1.title.text = missions.achievement1.discription + missions.achievement1.ColorString();
		// Each slot's background swaps between the unlocked and locked sprites according to
		// completion.
		slot1.GetComponent<Image>().overrideSprite = missions.achievement1.isCompleted () ? unlocked : locked;
		slot2.title.text = missions.achievement2.discription + missions.achievement2.ColorString();
		slot2.GetComponent<Image>().overrideSprite = missions.achievement2.isCompleted () ? unlocked : locked;
		slot3.title.text = missions.achievement3.discription + missions.achievement3.ColorString();
		slot3.GetComponent<Image>().overrideSprite = missions.achievement3.isCompleted () ? unlocked : locked;

		// Show runs first so the object is active. The position is put back to startPosition
		// before queuing, so every replay starts from the same spot rather than where the last run
		// ended.
		Show ();
		moveIn.ResetTween ();
		(transform as RectTransform).anchoredPosition = startPosition;
		GameEngine.engine.uiManager.tweenEngine.AddTweenAction (moveIn);
	}

	public void Quit ()
	{
		Hide ();
		GameEngine.engine.AddSimpleEventToQueue (GameEvent.GameEventType.SHOW_MAIN_MENU);
		GameEngine.engine.audioManager.ButtonPressed.Play ();
	}
}

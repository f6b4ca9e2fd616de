/*
 * Pops up a panel that spells the current daily word, colouring the letters found so far, each
 * time a daily letter is found. DoInitialize builds one reusable sequence: move in, a
 * UTweenBase(0, 3) step, then move out, all between the two anchor transforms. The handler resets
 * that sequence and queues it on the UI tween engine.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class DailyWordPopup : PanelBase 
{
	public RectTransform showPosition;
	public RectTransform hidePosition;
	UTweenSquence moveInAndOut;
	public Color locked, Unlocked;

	public override void DoInitialize()
	{
		Hide ();
		UTweenMove moveIn = new UTweenMove(transform as RectTransform, 0, 0.8f);
		moveIn.MoveTo_GlobalPosition(hidePosition.position, showPosition.position, MeEasingType.Cubic);

		UTweenMove moveOut = new UTweenMove(transform as RectTransform, 0, 0.5f);
		moveOut.MoveTo_GlobalPosition(showPosition.position, hidePosition.position, MeEasingType.Cubic);

		moveInAndOut = new UTweenSquence(moveIn, new UTweenBase(0,3), moveOut);

		(transform as RectTransform).position = hidePosition.position;
	}

	public override void DoUpdate (float delta)
	{
		if(gameObject.activeSelf)
		{
			string currentWord = GameEngine.engine.dailyTaskManager.GetCurrentWord();
			Text []letters = gameObject.GetComponentsInChildren<Text>();
			// Expects at least five Text children and a word of at least five characters; fewer
			// throws. A letter is found when its index is below GetCurrentWordIndex; e.g. index 2
			// colours letters 0 and 1 Unlocked and the rest locked.
			for(int i = 0; i < 5; i ++)
			{
				letters[i].text = currentWord.Substring(i,1);
				letters[i].color = GameEngine.engine.dailyTaskManager.GetCurrentWordIndex() > i ? Unlocked : locked;
			}
		}

	}
	public override void HandleDailyLetterFound (GameEvent gameEvent)
	{
		Show ();
		(transform as RectTransform).position = hidePosition.position;
		moveInAndOut.ResetTween ();
		GameEngine.engine.uiManager.tweenEngine.AddTweenAction (moveInAndOut);
	}
}

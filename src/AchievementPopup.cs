/*
 * Queues achievements handed over by achievement events and shows them one at a time as a banner
 * that slides from hidePosition to showPosition, holds, and slides back. DoInitialize builds one
 * reusable tween sequence, and DoUpdate restarts it only while no banner is showing. The
 * sequence's end callback, ExitShow, clears the flag so the next queued achievement can show.
 * DoInitialize must run before the first DoUpdate that finds a queued item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Game;

public class AchievementPopup : PanelBase {

	public Text displayName;
	public Image background;
	
	public Sprite earned;
	public Sprite notEarned;
	
	/// <summary>
	/// Set when a banner starts and cleared only by ExitShow, so at most one achievement is on
	/// screen at a time.
	/// </summary>
	private bool showing;
	
	public RectTransform showPosition;
	public RectTransform hidePosition;
	
	private UTweenSquence moveInAndOut;
	
	private Queue<Achievement> achivements = new Queue<Achievement>();
	
	public override void DoInitialize ()
	{
		UTweenMove moveIn = new UTweenMove(transform as RectTransform, 0, .8f);
		moveIn.MoveTo_GlobalPosition(hidePosition.position, showPosition.position, MeEasingType.Cubic);
		UTweenMove moveOut = new UTweenMove(transform as RectTransform, 0f, .5f);
		moveOut.MoveTo_GlobalPosition(showPosition.position, hidePosition.position, MeEasingType.Cubic);
		
		// The sequence is a 0.8 s slide in, a 3 s tween with no target used as a hold, and a 0.5 s
		// slide out: 4.3 s per banner.
		moveInAndOut = new UTweenSquence(new UTweenBase[]{moveIn,new UTweenBase(0,3f),moveOut});
		moveInAndOut.SetCallBack(new UTweenBase.TweenCallBack(ExitShow));
		(transform as RectTransform).position = hidePosition.position;
	}
	
	public override void DoUpdate (float delta)
	{
		if(!showing && achivements.Count > 0){
			
				Achievement achievment = achivements.Dequeue();
			
				SetAchievementData(achievment);
				showing = true;
				Show();
			
				(transform as RectTransform).position = hidePosition.position;
				moveInAndOut.ResetTween();
				GameEngine.engine.uiManager.tweenEngine.AddTweenAction(moveInAndOut);
		}
	}

	void ExitShow(){
		showing = false;
		Hide();
	}
	
	void SetAchievementData(Achievement achievement){
		// isCompleted decides the sprite and whether the unlock sound plays; a not-yet-earned
		// entry gets ColorString appended to its description.
		bool earned = achievement.isCompleted();
		if(earned){
			GameEngine.engine.audioManager.AchievementUnlocked.Play();
		}
		this.background.overrideSprite = (earned?this.earned:notEarned);
		this.displayName.text = achievement.discription+(earned?string.Empty:achievement.ColorString());
	}
	
	public override void HandleAchievementEarned (GameEvent gameEvent)
	{
		GameObject achievementObject = gameEvent.Data;
		
		Achievement achievment = achievementObject.GetComponent<Achievement>();
		
		// Earned and not-yet-earned events feed the same queue, so banners appear in arrival
		// order.
		achivements.Enqueue(achievment);
	}
	
	public override void HandleAchievementNotEarnedYet (GameEvent gameEvent)
	{
		GameObject achievementObject = gameEvent.Data;
		
		Achievement achievment = achievementObject.GetComponent<Achievement>();
		
		achivements.Enqueue(achievment);
	}
}

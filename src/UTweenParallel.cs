/*
 * Runs several tweens together as one. With zero delay and duration, each DoTween passes the frame
 * delta to every unfinished child. The group ends on the first update that finds all children
 * finished, which is one frame after the last child ends. Reset and activation are passed down to
 * every child.
 */
using UnityEngine;
using System.Collections.Generic;

public class UTweenParallel : UTweenBase{

	private List<UTweenBase> parallelTweens = new List<UTweenBase>();
	
	public UTweenParallel(params UTweenBase[] parallelTweens):
        base(0,0)
	{		
		this.parallelTweens.AddRange(parallelTweens);
	}
	
	public override void DoTween ()
	{
		bool allTweensFinished = true;
		foreach(UTweenBase tween in parallelTweens){
            if (!tween.isFinished)
            {
                tween.DoUpdate(currentDeltaTime);
                allTweensFinished = false;
            }            
		}
		
		if(allTweensFinished){
			EndTween();
		}
	}
	
	public void AddTween(params UTweenBase[] parallelTweens){
		this.parallelTweens.AddRange(parallelTweens);
	}
	
	public override void ResetTween(){
		base.ResetTween();
		foreach(UTweenBase tween in parallelTweens){
			tween.ResetTween();
		}
	}
	
	public override void setActive (bool active)
	{
		base.setActive (active);
		foreach(UTweenBase tween in parallelTweens){
			tween.setActive(active);
		}
	}
}

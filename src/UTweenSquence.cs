/*
 * Runs child tweens one after another in list order. Each DoTween updates only the current child.
 * When that child has finished, index moves on without updating the next child, so each hand-off
 * costs one frame. The sequence ends once index passes the last child, and reset and activation
 * are passed down to every child.
 */
using UnityEngine;
using System.Collections.Generic;

public class UTweenSquence : UTweenBase{

	private List<UTweenBase> sequenceTweens = new List<UTweenBase>();
	private int index=0;
	
	public UTweenSquence(params UTweenBase[] tweens):
        base(0, 0)
	{		
		this.sequenceTweens.AddRange(tweens);
	}
	
	public override void DoTween ()
	{
		if(index < sequenceTweens.Count){
			UTweenBase currentTween = sequenceTweens[index];
			if(!currentTween.isFinished){							
				currentTween.DoUpdate(currentDeltaTime);
			}else{
				index++;
			}
		}else {
			EndTween();
		}
	}
	
	public void AddTween(params UTweenBase[] tweens){
		sequenceTweens.AddRange(tweens);
	}
	
	public override void ResetTween(){
		base.ResetTween();
		index = 0;
		foreach(UTweenBase tween in sequenceTweens){
			tween.ResetTween();
		}
	}
	
	public override void setActive (bool active)
	{
		base.setActive (active);
		foreach(UTweenBase tween in sequenceTweens){
			tween.setActive(active);
		}
	}
}

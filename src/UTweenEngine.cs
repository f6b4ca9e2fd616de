/*
 * Keeps the running tweens, advances each one on every DoUpdate and removes those that have
 * finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class UTweenEngine
{
    public HashSet<UTweenBase> tweenActions = new HashSet<UTweenBase>();

    public void DoUpdate(float deltaTime)
    {
        // Loops over a copy, so removing finished tweens, or callbacks that add new ones, does not
        // change the set during the loop.
        List<UTweenBase> temp = new List<UTweenBase>(tweenActions);
        foreach(UTweenBase utween in temp) {			
			utween.DoUpdate(deltaTime);
            if(utween.isFinished)
            {
                tweenActions.Remove(utween);
            }                        
        }
    }
	
	public void AddTweenAction(UTweenBase tweenAction)
	{
		if(tweenAction != null)
			tweenAction.setActive(true);
		tweenActions.Add(tweenAction);
	}

}

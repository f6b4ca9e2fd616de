/*
 * The base for time-driven tweens. Each frame, DoUpdate first uses up the delay, then advances
 * elapsedTime and calls the virtual DoTween. Subclasses override DoTween to apply GetTime progress
 * and to call EndTween once elapsedTime reaches duration. EndTween marks the tween finished and
 * inactive and runs the completion callback. ResetTween clears the counters so the same instance
 * can run again.
 */
using UnityEngine;

public class UTweenBase{
    protected RectTransform _rectTransform;
	
	public delegate void TweenCallBack();

    public float delay;
    public float elapsedTime;
    public float elapsedTimeWithDelay;
    public float duration;
    protected float currentDeltaTime;
    private TweenCallBack completedCallBack;
    public bool isFinished;
	public bool isActive;

	protected MeEasingType easingType = MeEasingType.Linear;
	protected TweenType tweenType;
	
	public enum TweenType
	{
		TO,
		BY,
        PULSE,
        PULSE_TO,
        BOUNCE,
		BOUNCE_OUT,
	}
	
	public UTweenBase (float delay,float duration){
		this.delay = delay;
		this.duration = duration;
	}

    public void DoUpdate(float deltaTime)
    {
        // Stored before the finished check so that container tweens can pass it to their children
        // from inside DoTween.
        currentDeltaTime = deltaTime;
        if (isFinished)
        {
            return;
        }

        if (elapsedTimeWithDelay >= delay)
        {
            if (elapsedTime == 0)
            {
                // On the first frame past the delay, the overshoot carries over. For example,
                // delay 1, elapsedTimeWithDelay 1.02 and deltaTime 0.016 give elapsedTime 0.036.
                elapsedTime = elapsedTimeWithDelay - delay + deltaTime;			
                DoTween();
            }
            else
            {
                elapsedTime += deltaTime;			
                DoTween();
            }
        }
        else
        {
            elapsedTimeWithDelay += deltaTime;			
        }
    }

    public virtual void DoTween()
    {
        if (elapsedTime >= duration)
        {
            EndTween();
        }
    }

    public virtual void EndTween()
    {
		isFinished = true;
		isActive = false;
        if (completedCallBack != null)
        {
            completedCallBack();
        }
    }

    public void SetCallBack(TweenCallBack completedCallBack)
    {
        this.completedCallBack = completedCallBack;
    }

    protected float GetTime()
    {
        return elapsedTime / duration;
    }

    public virtual void ResetTween()
    {
        elapsedTime = 0;
        elapsedTimeWithDelay = 0;
		isFinished = false;
		isActive = false;
    }
	
	public virtual void setActive(bool active)
	{
		isActive = active;
	}
}

/*
 * Animates a RectTransform's anchoredPosition. The constructor captures the current position as
 * both start and end, so an unconfigured tween stays still, and a setup method then chooses the
 * start, end and tween type. Each frame, Move builds a position from the normalized GetTime
 * progress according to tweenType. EndTween snaps to the final position before the base class runs
 * the callback.
 */
using UnityEngine;

public class UTweenMove : UTweenBase {
    

    public Vector2 startingLocation;
    public Vector2 endingLocation;
    /// <summary>
    /// The share of progress that BOUNCE spends on the outward overshoot; the rest is the bounce
    /// back.
    /// </summary>
    double pulseOutTime = .1f;

    public UTweenMove(RectTransform _rectTransform, float delay, float duration):base(delay,duration)
    {
        this._rectTransform = _rectTransform;
        this.startingLocation = _rectTransform.anchoredPosition;
        this.endingLocation = this.startingLocation;
    }

    public override void DoTween()
    {
        if (elapsedTime >= duration || _rectTransform == null)
        {
            EndTween();
        }
        else
        {
            _rectTransform.anchoredPosition = Move();
        }
    }

    private Vector2 Move()
    {
        switch (tweenType)
        {
            case TweenType.BOUNCE:
                // In BOUNCE, endingLocation holds an offset, not a target. For the first 0.1 of
                // progress the position backs out from start to start + offset, with d =
                // pulseOutTime matching the normalized time. It then bounces from start + offset
                // by -offset over the remaining 0.9. For example, Bounce(20) from (0,0) reaches y
                // 20 at progress 0.1 and lands back at y 0.
                if (GetTime() < pulseOutTime)
                {
                    return new Vector2
                        ((float)McEasing.Back.BackEaseOut(GetTime(), startingLocation.x, endingLocation.x, pulseOutTime),
                        (float)McEasing.Back.BackEaseOut(GetTime(), startingLocation.y, endingLocation.y, pulseOutTime));
                }
                return new Vector2
                    ((float)McEasing.Bounce.BounceEaseOut(GetTime() - pulseOutTime, (double)startingLocation.x + endingLocation.x, -1 * endingLocation.x, 1 - pulseOutTime),
                    (float)McEasing.Bounce.BounceEaseOut(GetTime() - pulseOutTime, (double)startingLocation.y + endingLocation.y, -1 * endingLocation.y, 1 - pulseOutTime));
            case TweenType.BOUNCE_OUT:
                return new Vector2
                    ((float)McEasing.Bounce.BounceEaseOut(GetTime(), startingLocation.x, endingLocation.x - startingLocation.x, 1),
                    (float)McEasing.Bounce.BounceEaseOut(GetTime(), startingLocation.y, endingLocation.y - startingLocation.y, 1));
            case TweenType.PULSE_TO:
                return new Vector2
                    ((float)McEasing.Elastic.ElasticEaseOut(GetTime(), startingLocation.x, endingLocation.x - startingLocation.x, 1),
                    (float)McEasing.Elastic.ElasticEaseOut(GetTime(), startingLocation.y, endingLocation.y - startingLocation.y, 1));
            default:
                // Handles TO and BY, and Vector2.Lerp clamps the eased step to the range 0 to 1.
                float step = McEasing.EaseIn(GetTime(), easingType);
                return Vector2.Lerp(startingLocation, endingLocation, step);
        }        
    }

    public override void EndTween()
    {
        if (_rectTransform != null)
        {
            switch (tweenType)
            {
                case TweenType.BOUNCE:
                    // BOUNCE finishes where it began, so the starting location is the final one.
                    _rectTransform.anchoredPosition = startingLocation;
                    break;
                default:
                    _rectTransform.anchoredPosition = endingLocation;
                    break;
            }
        }
        // Called last so that the callback sees the snapped position.
        base.EndTween();
    }

    public void MoveBy(Vector2 startLocation, Vector2 offset, MeEasingType easingType)
    {
        this.startingLocation = startLocation;
        this.endingLocation = this.startingLocation + offset;
        this.easingType = easingType;
        this.tweenType = TweenType.BY;
    }

    public void MoveTo(Vector2 startLocation, Vector2 location, MeEasingType easingType)
    {
        this.startingLocation = startLocation;
        this.endingLocation = location;
        this.easingType = easingType;
        this.tweenType = TweenType.TO;
    }

    /// <summary>
    /// Converts world positions into anchoredPosition values by placing the rect at each position
    /// in turn, reading the value back and then restoring it. The results depend on the parent and
    /// anchors at the time of the call.
    /// </summary>
    public void MoveTo_GlobalPosition(Vector3 startingLocationGlobal, Vector3 endingLocationGlobal, MeEasingType easingType)
    {
        //store the location
        Vector3 positionTemp = _rectTransform.position;        

        //calculate local position
        _rectTransform.position = startingLocationGlobal;
        startingLocation = _rectTransform.anchoredPosition;
        _rectTransform.position = endingLocationGlobal;
        endingLocation = _rectTransform.anchoredPosition;
        
        //restore location
        _rectTransform.position = positionTemp;

        //set movement properties
        this.easingType = easingType;
        this.tweenType = TweenType.TO;
    }

    //bounces back to initial position once done
    public void Bounce(int yOffset)
    {
        // Keeps the current startingLocation and stores only the vertical offset.
        this.endingLocation = new Vector2(0, yOffset);
        this.tweenType = TweenType.BOUNCE;        
    }

    public void BouceOut(Vector2 startingLocation, Vector2 location)
    {
        this.startingLocation = startingLocation;
        this.endingLocation = location;
        this.tweenType = TweenType.BOUNCE_OUT;
    }

    public void PulseTo(Vector2 startingLocation, Vector2 location)
    {
        this.startingLocation = startingLocation;
        this.endingLocation = location;
        this.tweenType = TweenType.PULSE_TO;   
    }
}

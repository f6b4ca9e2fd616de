/*
 * Animates a RectTransform's localRotation. startingAngle is a quaternion and endingAngle a set of
 * Euler angles, and the constructor takes both from the current rotation so an unconfigured tween
 * stays still. RotateBy, RotateTo and Wiggle choose the mode, and Rotate builds each frame's
 * rotation from normalized progress. EndTween snaps to the final rotation before the callback
 * runs.
 */
using UnityEngine;

public class UTweenRotate : UTweenBase {
    public Quaternion startingAngle;
    public Vector3 endingAngle;
    /// <summary>
    /// The share of progress that PULSE spends on the outward swing.
    /// </summary>
    double pulseOutTime = .2f;

    public UTweenRotate(RectTransform _rectTransform, float delay, float duration):base(delay,duration)
    {
        this._rectTransform = _rectTransform;        
        endingAngle = _rectTransform.localRotation.eulerAngles;
        startingAngle = _rectTransform.localRotation;
    }

    public override void DoTween()
    {
        if (elapsedTime >= duration || _rectTransform == null)
        {
            EndTween();
        }
        else
        {
            _rectTransform.localRotation = Rotate();
        }
    }

    private Quaternion Rotate()
    {
        switch (tweenType)
        {
            case TweenType.PULSE:
                // In PULSE, endingAngle is an offset. For the first 0.2 of progress the Euler
                // angles back-ease from start to start + offset, then spring back elastically by
                // -offset over the remaining 0.8. For example, Wiggle(15) from z 0 swings to z 15
                // by progress 0.2 and then settles back toward 0.
                if (GetTime() < pulseOutTime)
                {
                    return Quaternion.Euler
                        (
                            new Vector3((float)McEasing.Back.BackEaseInOut(GetTime(), startingAngle.eulerAngles.x, endingAngle.x, pulseOutTime),
                            (float)McEasing.Back.BackEaseInOut(GetTime(), startingAngle.eulerAngles.y, endingAngle.y, pulseOutTime),
                            (float)McEasing.Back.BackEaseInOut(GetTime(), startingAngle.eulerAngles.z, endingAngle.z, pulseOutTime))
                        );
                }
                else
                {
                    return Quaternion.Euler
                        (
                            new Vector3((float)McEasing.Elastic.ElasticEaseOut(GetTime() - pulseOutTime, (double)startingAngle.eulerAngles.x + endingAngle.x, -1 * endingAngle.x, 1 - pulseOutTime),
                            (float)McEasing.Elastic.ElasticEaseOut(GetTime() - pulseOutTime, (double)startingAngle.eulerAngles.y + endingAngle.y, -1 * endingAngle.y, 1 - pulseOutTime),
                            (float)McEasing.Elastic.ElasticEaseOut(GetTime() - pulseOutTime, (double)startingAngle.eulerAngles.z + endingAngle.z, -1 * endingAngle.z, 1 - pulseOutTime))
                    );
                }
            default:
                float step = McEasing.EaseIn(GetTime(), easingType);
                // The ends are whole orientations, so an end at z 270 from z 0 is the same
                // orientation as z -90. The tween turns 90 degrees that way, not 270.
                return Quaternion.Lerp(startingAngle, Quaternion.Euler(endingAngle), step);
        }
    }

    public override void EndTween()
    {
        if (_rectTransform != null)
        {
            switch (tweenType)
            {
                case TweenType.PULSE:
                    _rectTransform.localRotation = startingAngle;
                    break;
                case TweenType.BY:
                    _rectTransform.localRotation = Quaternion.Euler(endingAngle);
                    break;
                default:
                    _rectTransform.localRotation = Quaternion.Euler(endingAngle);
                    break;
            }
        }
        base.EndTween();
    }

    public void RotateBy(float offsetAngle, MeEasingType easingType)
    {        
        // The target's x and y are set to 0 whatever the current tilt.
        this.endingAngle = new Vector3(0, 0, startingAngle.eulerAngles.z + offsetAngle);
        this.easingType = easingType;
        this.tweenType = TweenType.BY;
    }

    public void RotateTo(float angle, MeEasingType easingType)
    {
        this.endingAngle = new Vector3(0, 0, angle);
        this.easingType = easingType;
        this.tweenType = TweenType.TO;
    }

    public void Wiggle(float offsetAngle)
    {
        this.endingAngle = new Vector3(0, 0, offsetAngle);
        this.tweenType = TweenType.PULSE;
    }
}

/*
 * Animates a RectTransform's localScale. The constructor captures the current scale as both start
 * and end. ScaleBy, ScaleTo, Pulse and PulseTo then set the mode, and all except ScaleBy also set
 * a uniform starting scale. Scale builds each frame's value from normalized progress, and EndTween
 * snaps to the final scale before the callback runs.
 */
using UnityEngine;

public class UTweenScale : UTweenBase {
    public Vector3 startingScale;
    public Vector3 endingScale;
    /// <summary>
    /// The share of progress that PULSE spends growing outward.
    /// </summary>
    double pulseOutTime = .3f;

    public UTweenScale(RectTransform _rectTransform, float delay, float duration):base(delay,duration)
    {
        this._rectTransform = _rectTransform;        
        startingScale = _rectTransform.localScale;
        endingScale = _rectTransform.localScale;
    }

    public override void DoTween()
    {
        if (elapsedTime >= duration || _rectTransform == null)
        {
            EndTween();
        }
        else
        {
            _rectTransform.localScale = Scale();
        }
    }

    private Vector3 Scale()
    {
        switch (tweenType)
        {
            case TweenType.PULSE:
                // In PULSE, endingScale is an offset. For the first 0.3 of progress each axis
                // back-eases from start to start + offset, then springs back elastically over the
                // remaining 0.7. For example, Pulse(1, 0.2, ...) reaches 1.2 at progress 0.3 and
                // then settles toward 1.
                if (GetTime() < pulseOutTime)
                {
                    return new Vector3
                        ((float)McEasing.Back.BackEaseInOut(GetTime(), startingScale.x, endingScale.x, pulseOutTime),
                        (float)McEasing.Back.BackEaseInOut(GetTime(), startingScale.y, endingScale.y, pulseOutTime),
                        (float)McEasing.Back.BackEaseInOut(GetTime(), startingScale.z, endingScale.z, pulseOutTime));
                }
                else
                {
                    return new Vector3
                        ((float)McEasing.Elastic.ElasticEaseOut(GetTime() - pulseOutTime, (double)startingScale.x + endingScale.x, -1 * endingScale.x, 1 - pulseOutTime),
                         (float)McEasing.Elastic.ElasticEaseOut(GetTime() - pulseOutTime, (double)startingScale.y + endingScale.y, -1 * endingScale.y, 1 - pulseOutTime),
                         (float)McEasing.Elastic.ElasticEaseOut(GetTime() - pulseOutTime, (double)startingScale.z + endingScale.z, -1 * endingScale.z, 1 - pulseOutTime));
                }
            case TweenType.PULSE_TO:
                return new Vector3
                    ((float)McEasing.Elastic.ElasticEaseOut(GetTime(), startingScale.x, endingScale.x - startingScale.x, 1),
                    (float)McEasing.Elastic.ElasticEaseOut(GetTime(), startingScale.y, endingScale.y - startingScale.y, 1),
                    (float)McEasing.Elastic.ElasticEaseOut(GetTime(), startingScale.z, endingScale.z - startingScale.z, 1));
            default:
                // TO and BY move linearly with GetTime.
                return Vector3.Lerp(startingScale, endingScale, GetTime());
        }
    }

    public override void EndTween()
    {
        if (_rectTransform != null)
        {
            switch (tweenType)
            {
                case TweenType.PULSE:
                    // PULSE returns to where it began, so the starting scale is the final one.
                    _rectTransform.localScale = startingScale;
                    break;
                default:
                    _rectTransform.localScale = endingScale;
                    break;
            }
        }
        base.EndTween();
    }

    public void ScaleBy(float offsetScale, MeEasingType easingType)
    {        
        // Adds the same amount to every axis of the captured scale, so a non-uniform scale stays
        // non-uniform.
        this.endingScale = this.startingScale + new Vector3(offsetScale, offsetScale, offsetScale);
        this.easingType = easingType;
        this.tweenType = TweenType.BY;
    }

    public void ScaleTo(float startingScale, float scale, MeEasingType easingType)
    {
        // Replaces the captured scale, so the rect jumps to this value on the tween's first frame.
        this.startingScale = new Vector3(startingScale, startingScale, startingScale);
        this.endingScale = new Vector3(scale, scale, scale);
        this.easingType = easingType;
        this.tweenType = TweenType.TO;
    }

    public void Pulse(float startingScale, float offsetScale, MeEasingType easingType)
    {
        this.startingScale = new Vector3(startingScale, startingScale, startingScale);
        this.endingScale = new Vector3(offsetScale, offsetScale, offsetScale);
        this.easingType = easingType;
        this.tweenType = TweenType.PULSE;
    }

    public void PulseTo(float startingScale, float endScale)
    {
        this.startingScale = new Vector3(startingScale, startingScale, startingScale);
        this.endingScale = new Vector3(endScale, endScale, endScale);
        this.tweenType = TweenType.PULSE_TO;
    }
}

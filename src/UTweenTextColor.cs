/*
 * Tweens a UI Text color linearly between the RGB values given to SetColors, which are black by
 * default. The three-argument Color constructor sets alpha to 1 on every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTweenTextColor : UTweenBase {

    private Text text;

    private Vector3 startingColor = Vector3.zero;
    private Vector3 endingColor = Vector3.zero;

    public UTweenTextColor(Text text, float delay, float duration)
        : base(delay, duration)
    {
        this.text = text;
    }

    public override void DoTween()
    {
        if (elapsedTime >= duration || text == null)
        {
            EndTween();
        }
        else
        {
            Vector3 color = Vector3.Lerp(startingColor, endingColor, GetTime());
            text.color = new Color(color.x, color.y, color.z);
        }
    }

    public override void EndTween()
    {
        // Runs the callback before writing the final color, so the callback sees the last
        // interpolated color.
        base.EndTween();
        if (this.text != null)
        {
            this.text.color = new Color(endingColor.x, endingColor.y, endingColor.z);
        }
    }

    public void SetColors(Color startColor, Color endColor)
    {
        startingColor = new Vector3(startColor.r, startColor.g, startColor.b);
        endingColor = new Vector3(endColor.r, endColor.g, endColor.b);
    }
}

/*
 * Tweens an Image's RGB color linearly from the start color to the end color given to SetColors.
 * Both colors are black until SetColors is called. The three-argument Color constructor sets alpha
 * to 1 on every write.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTweenImageColor : UTweenBase {

    private Image image;

    private Vector3 startingColor = Vector3.zero;
    private Vector3 endingColor = Vector3.zero;

    public UTweenImageColor(Image image, float delay, float duration)
        : base(delay, duration)
    {
        this.image = image;
    }

    public override void DoTween()
    {
        if (elapsedTime >= duration || image == null)
        {
            EndTween();
        }
        else
        {
            Vector3 color = Vector3.Lerp(startingColor, endingColor, GetTime());
            image.color = new Color(color.x, color.y, color.z);
        }
    }

    public override void EndTween()
    {
        // The base runs the callback first, so the callback sees the last interpolated color
        // before the final one is written.
        base.EndTween();
        if (this.image != null)
        {
            this.image.color = new Color(endingColor.x, endingColor.y, endingColor.z);
        }
    }

    public void SetColors(Color startColor, Color endColor)
    {
        startingColor = new Vector3(startColor.r, startColor.g, startColor.b);
        endingColor = new Vector3(endColor.r, endColor.g, endColor.b);
    }
}

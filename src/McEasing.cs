/*
 * Turns a progress value into an eased value. Ease, EaseIn, EaseOut and EaseInOut take a step,
 * usually from 0 to 1, choose a curve by MeEasingType and hand it to the private Sine and Power
 * helpers. The public Bounce, Back and Elastic classes use a different convention: t is elapsed
 * time, b the start value, c the change and d the total time, so they give b near t=0 and b+c at
 * t=d. Types with no case throw NotImplementedException.
 */
using System;

public static class McEasing
{
    /// <summary>
    /// The sign of acceleration picks the curve: positive means ease-in, negative means ease-out,
    /// and zero keeps the raw step. Its magnitude is the weight MeMathHelper.Lerp uses to blend
    /// from the linear step toward that curve.
    /// </summary>
    public static float Ease(double linearStep, float acceleration, MeEasingType type)
    {
        float easedT = acceleration > 0 ? EaseIn(linearStep, type)
                     : acceleration < 0 ? EaseOut(linearStep, type)
                     : (float)linearStep;

        return MeMathHelper.Lerp(linearStep, easedT, Math.Abs(acceleration));
    }

    public static float EaseIn(double linearStep, MeEasingType type)
    {
        switch (type)
        {
            case MeEasingType.Step: return linearStep < 0.5f ? 0 : 1;
            case MeEasingType.Linear: return (float)linearStep;
            case MeEasingType.Sine: return Sine.EaseIn(linearStep);
            case MeEasingType.Quadratic: return Power.EaseIn(linearStep, 2);
            case MeEasingType.Cubic: return Power.EaseIn(linearStep, 3);
            case MeEasingType.Quartic: return Power.EaseIn(linearStep, 4);
            case MeEasingType.Quintic: return Power.EaseIn(linearStep, 5);
            default: throw new NotImplementedException();
        }
    }

    public static float EaseOut(double linearStep, MeEasingType type)
    {
        switch (type)
        {
            case MeEasingType.Step: return linearStep < 0.5f ? 0 : 1;
            case MeEasingType.Linear: return (float)linearStep;
            case MeEasingType.Sine: return Sine.EaseOut(linearStep);
            case MeEasingType.Quadratic: return Power.EaseOut(linearStep, 2);
            case MeEasingType.Cubic: return Power.EaseOut(linearStep, 3);
            case MeEasingType.Quartic: return Power.EaseOut(linearStep, 4);
            case MeEasingType.Quintic: return Power.EaseOut(linearStep, 5);
            default: throw new NotImplementedException();
        }
    }

    public static float EaseInOut(double linearStep, MeEasingType easeInType, MeEasingType easeOutType)
    {
        // Below 0.5 the first type's in-out curve applies, and from 0.5 on the second type's. Both
        // are evaluated on the full step, and the Linear, Sine and Power curves all give 0.5 at
        // step 0.5, so those halves meet.
        return linearStep < 0.5f ? McEasing.EaseInOut(linearStep, easeInType) : McEasing.EaseInOut(linearStep, easeOutType);
    }

    public static float EaseInOut(double linearStep, MeEasingType type)
    {
        switch (type)
        {
            case MeEasingType.Step: return linearStep < 0.5f ? 0 : 1;
            case MeEasingType.Linear: return (float)linearStep;
            case MeEasingType.Sine: return Sine.EaseInOut(linearStep);
            case MeEasingType.Quadratic: return Power.EaseInOut(linearStep, 2);
            case MeEasingType.Cubic: return Power.EaseInOut(linearStep, 3);
            case MeEasingType.Quartic: return Power.EaseInOut(linearStep, 4);
            case MeEasingType.Quintic: return Power.EaseInOut(linearStep, 5);
            default: throw new NotImplementedException();
        }
    }

    private static class Sine
    {
        public static float EaseIn(double s)
        {
            // Equals 1 - cos(s·π/2), which is 0 at s=0 and 1 at s=1 and starts slowly.
            return (float)Math.Sin(s * (float)(Math.PI / 2) - (float)(Math.PI / 2)) + 1;
        }

        public static float EaseOut(double s)
        {
            return (float)Math.Sin(s * (float)(Math.PI / 2));
        }

        public static float EaseInOut(double s)
        {
            return (float)(Math.Sin(s * (float)Math.PI - (float)(Math.PI / 2)) + 1) / 2;
        }
    }

    private static class Power
    {
        public static float EaseIn(double s, int power)
        {
            return (float)Math.Pow(s, power);
        }

        public static float EaseOut(double s, int power)
        {
            // For either parity this works out to 1 - (1 - s)^power. For example, power 2 and s
            // 0.5 give -(0.25 - 1) = 0.75.
            var sign = power % 2 == 0 ? -1 : 1;
            return (float)(sign * (Math.Pow(s - 1, power) + sign));
        }

        public static float EaseInOut(double s, int power)
        {
            // Doubling s makes the first half the ease-in curve at half height and the second half
            // its mirror. For example, power 2 at step 0.75 gives s=1.5 and -0.5·(0.25 - 2) =
            // 0.875.
            s *= 2;
            if (s < 1) return EaseIn(s, power) / 2;
            var sign = power % 2 == 0 ? -1 : 1;
            return (float)(sign / 2.0 * (Math.Pow(s - 2, power) + sign * 2));
        }
    }

    public static class Bounce
    {
        public static double BounceEaseOut(double t, double b, double c, double d)
        {
            // t is normalized in place, and the breakpoints split it into four parabolas that
            // equal 1 at their ends. The later three dip to 0.75, 0.9375 and 0.984375, which makes
            // the shrinking bounces. 7.5625 is 2.75², so the first parabola reaches exactly 1 at
            // t=1/2.75.
            if ((t /= d) < (1 / 2.75))
            {
                return c * (7.5625 * t * t) + b;
            }
            else if (t < (2 / 2.75))
            {

                return c * (7.5625 * (t -= (1.5 / 2.75)) * t + .75) + b;
            }
            else if (t < (2.5 / 2.75))
            {

                return c * (7.5625 * (t -= (2.25 / 2.75)) * t + .9375) + b;
            }
            else
            {
                return c * (7.5625 * (t -= (2.625 / 2.75)) * t + .984375) + b;
            }
        }

        public static double BounceEaseIn(double t, double b, double c, double d)
        {
            // Mirrors the ease-out in both time and value, so t=0 gives b and t=d gives b+c.
            return c - BounceEaseOut(d - t, 0, c, d) + b;
        }

        public static double BounceEaseInOut(double t, double b, double c, double d)
        {
            if (t < d / 2)
            {
                return BounceEaseIn(t * 2, 0, c, d) * .5 + b;
            }
            else
            {
                return BounceEaseOut(t * 2 - d, 0, c, d) * .5 + c * .5 + b;
            }
        }

        public static double BounceEaseOutIn(double t, double b, double c, double d)
        {
            if (t < d / 2)
            {
                return BounceEaseOut(t * 2, b, c / 2, d);
            }
            else
            {
                return BounceEaseIn((t * 2) - d, b + c / 2, c / 2, d);
            }
        }
    }

    public static class Back
    {
        public static double BackEaseOut(double t, double b, double c, double d)
        {

            var s = 1.70158;
            return c * ((t = t / d - 1) * t * ((s + 1) * t + s) + 1) + b;
        }

        public static double BackEaseIn(double t, double b, double c, double d)
        {
            var s = 1.70158;
            // The value dips below b before rising. For example, t/d = 0.5 gives 0.25·(2.70158·0.5
            // - 1.70158) ≈ -0.088, about 9% of c below b.
            return c * (t /= d) * t * ((s + 1) * t - s) + b;
        }

        public static double BackEaseInOut(double t, double b, double c, double d)
        {
            var s = 1.70158;
            if ((t /= d / 2) < 1)
            {
                // s is scaled by 1.525 inside the expression, to about 2.595, for a stronger
                // overshoot in each half. t runs from 0 to 2 here because it was divided by d/2.
                return c / 2 * (t * t * (((s *= (1.525)) + 1) * t - s)) + b;
            }
            return c / 2 * ((t -= 2) * t * (((s *= (1.525)) + 1) * t + s) + 2) + b;
        }

        public static double BackEaseOutIn(double t, double b, double c, double d)
        {
            if (t < d / 2)
            {
                return BackEaseOut(t * 2, b, c / 2, d);
            }
            return BackEaseIn(t * 2 - d, b + c / 2, c / 2, d);
        }
    }

    public static class Elastic
    {
        public static double ElasticEaseOut(double t, double b, double c, double d)
        {
            // Only an exact end time returns b+c directly; every other time goes through the
            // damped sine.
            if ((t /= d) == 1) return b + c;

            var p = d * .3;
            // With phase p/4 the sine is -1 at t=0, so the result is exactly b there. After that,
            // 2^(-10t) damps the oscillation around b+c, which has a period of 0.3·d.
            var s = p / 4;
            return (c * Math.Pow(2, -10 * t) * Math.Sin((t * d - s) * (2 * Math.PI) / p) + c + b);
        }

        public static double ElasticEaseIn(double t, double b, double c, double d)
        {
            if ((t /= d) == 1) return b + c;

            var p = d * .3;
            var s = p / 4;
            // t is shifted to run from -1 to 0, so the growth factor starts at 2^-10. The result
            // therefore begins within about c/1024 of b rather than exactly at it.
            return -(c * Math.Pow(2, 10 * (t -= 1)) * Math.Sin((t * d - s) * (2 * Math.PI) / p)) + b;
        }

        public static double ElasticEaseInOut(double t, double b, double c, double d)
        {
            if ((t /= d / 2) == 2) return b + c;

            var p = d * (.3 * 1.5);
            var s = p / 4;

            if (t < 1.0)
            {
                return -.5 * (c * Math.Pow(2, 10 * (t -= 1)) * Math.Sin((t * d - s) * (2 * Math.PI) / p)) + b;
            }
            return c * Math.Pow(2, -10 * (t -= 1)) * Math.Sin((t * d - s) * (2 * Math.PI) / p) * .5 + c + b;
        }

        public static double ElasticEaseOutIn(double t, double b, double c, double d)
        {
            if (t < d / 2)
            {
                return ElasticEaseOut(t * 2, b, c / 2, d);
            }
            else
            {
                return ElasticEaseIn(t * 2 - d, b + c / 2, c / 2, d);
            }
        }
    }
}

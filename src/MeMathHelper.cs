/// <summary>
/// Linear interpolation done in double and returned as float; steps outside 0 to 1 extrapolate.
/// </summary>
public static class MeMathHelper
{
	public static float Lerp(double from, double to, double step)
	{
		return (float)(from + (to - from) * step);
	}
}

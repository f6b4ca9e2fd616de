/// <summary>
/// Names of easing curves, from a stepped jump up to quintic.
/// </summary>
public enum MeEasingType
{
	Step,
	Linear,
	Sine,
	Quadratic,
	Cubic,
	Quartic,
	Quintic
}

/// <summary>
/// Four difficulty levels a road rule is tagged with, EASY to INSANE.
/// </summary>
public enum Difficulty
{
	EASY,
	MEDIUM,
	HARD,
	INSANE
}

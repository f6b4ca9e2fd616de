/// <summary>
/// Extension methods that map each Difficulty to two tuning integers. Lane distance padding shrinks
/// from 15 to 13 and speed rises from 10 to 25 as difficulty goes from EASY to INSANE.
/// </summary>
public static class DifficultyMethods
{
    public static int GetLaneDistancePadding(this Difficulty difficulty)
    {
        switch(difficulty)
        {
            case Difficulty.EASY:
                return 15;
            case Difficulty.MEDIUM:
                return 14;
            case Difficulty.HARD:
                return 13;
            case Difficulty.INSANE:
                return 13;
            default:
                return 15;
        }
    }

    public static int GetSpeed(this Difficulty difficulty)
    {
        switch (difficulty)
        {
            case Difficulty.EASY:
                return 10;
            case Difficulty.MEDIUM:
                return 13;
            case Difficulty.HARD:
                return 18;
            case Difficulty.INSANE:
                return 25;
            default:
                // Any other value gets 7, slower than EASY.
                return 7;
        }
    }
}

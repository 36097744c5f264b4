public static class GameDataConst
{
    /// <summary>
    /// There is one entry per chapter, and GameData sizes maps and stars from these arrays.
    /// </summary>
    public static int[] STAGES_COUNT = new int[] { 11, 11, 11 };
    public static int[] STAR_UNLOCK_CHAPTER = new int[] { 0, 20, 45 };

    public const int ACHIEVEMENT_ERASE_TIMES_COUNT = 1000;
    public const int ACHIEVEMENT_NEVER_GIVE_UP_REPLAY_COUNT = 10;
}

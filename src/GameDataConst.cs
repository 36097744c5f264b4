/// <summary>
/// Per-chapter stage counts, the total stars that open each chapter (0, 20, 45), and achievement
/// targets for erases and replays.
/// </summary>
public static class GameDataConst
{
    public static int[] STAGES_COUNT = new int[] { GameManager.LEVEL_COUNT, GameManager.LEVEL_COUNT, GameManager.LEVEL_COUNT };
    public static int[] STAR_UNLOCK_CHAPTER = new int[] { 0, 20, 45 };

    public const int ACHIEVEMENT_ERASE_TIMES_COUNT = 1000;
    public const int ACHIEVEMENT_NEVER_GIVE_UP_REPLAY_COUNT = 10;
}

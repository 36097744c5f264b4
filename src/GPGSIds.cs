/// <summary>
/// Holds achievement and leaderboard identifier strings as compile-time constants, so callers refer
/// to each id by name instead of repeating the literal.
/// </summary>
public static class GPGSIDs {
  public const string achievement_zombie_killer = "ACHIEVEMENT_ZOMBIE_KILLER_ID";
  public const string achievement_erasing = "ACHIEVEMENT_ERASING_ID";
  public const string achievement_never_give_up = "ACHIEVEMENT_NEVER_GIVE_UP_ID";
	public const string leaderboard_stars_collection = "LEADERBOARD_STARS_COLLECTION_ID";
	public const string achievement_death = "ACHIEVEMENT_DEATH_ID";
	public const string achievement_complete_medal = "ACHIEVEMENT_COMPLETE_MEDAL_ID";
}

/// <summary>
/// Game constants.
/// </summary>
public static class NaitoGlobalSettings
{
	/// <summary>
	/// In DUMMY mode a game scene opened by itself loads level 3 NORMAL, so it works without a
	/// level picked earlier.
	/// </summary>
	public static bool DUMMY = false;

	/// <summary>
	/// Google Play leaderboard ids, one a level: level n reads index n - 1.
	/// </summary>
	public static string[] LeaderboardBasedOnLevel = LeaderboardIds("YOUR_LEADERBOARD_ID_LEVEL_", 100);
	public static string[] LeaderboardBasedOnLevelHidden = LeaderboardIds("YOUR_LEADERBOARD_ID_HIDDEN_", 100);

	/// <summary>
	/// Lines Luna says when a reward is taken and when a hero is summoned; one is picked at random.
	/// </summary>
	public static string[] SHOUT_GET_GetReward = { "Yay, a reward!", "Thank you!", "Look what we got!" };
	public static string[] SHOUT_GET_SummonHero = { "Go, hero!", "Attack!", "Save Naito Land!" };

	private static string[] LeaderboardIds(string prefix, int count)
	{
		string[] ids = new string[count];
		for (int i = 0; i < count; i++) {
			ids[i] = prefix + (i + 1);
		}
		return ids;
	}
}

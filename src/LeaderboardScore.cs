/*
 * Holds one leaderboard row as public fields set after the empty constructor. CompareTo compares
 * the other score against this one, so sorting puts the highest first: scores 50 and 80 sort as
 * 80, 50.
 */
using System;

[System.Serializable]
public class LeaderboardScore : IComparable
{
	public string userId;
	public string userName;
	public string imageURL;
	public int levelId;
	public Level_Type levelType;
	public int score;

	public LeaderboardScore ()
	{
	}

	#region IComparable implementation
	public int CompareTo (object obj)
	{
		LeaderboardScore m = (LeaderboardScore) obj;
		return m.score.CompareTo(this.score);
	}
	#endregion

	public override string ToString ()
	{
		return string.Format ("[LeaderboardScore: userId={0}, userName={1}, imageURL={2}, levelId={3}, levelType={4}, score={5}]", userId, userName, imageURL, levelId, levelType, score);
	}
}

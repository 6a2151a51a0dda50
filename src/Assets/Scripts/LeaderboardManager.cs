using UnityEngine;

// The Google Play id of each of the game's leaderboards
public static class LeaderboardManager
{
	public static string GetLeaderboardID (Leaderboards leaderboard)
	{
		switch (leaderboard)
		{
		case Leaderboards.BestDistance:
			return "leaderboard_best_distance";
		}
		return null;
	}
}

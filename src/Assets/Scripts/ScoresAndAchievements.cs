using UnityEngine;

// The game's calls to Google Play Games, through CALVAVEX_ScoresAndAchievements
public static class ScoresAndAchievements
{
	public static bool IsConnected
	{
		get { return CALVAVEX_ScoresAndAchievements.IsConnected(); }
	}

	public static void Init ()
	{
		CALVAVEX_ScoresAndAchievements.Init();
	}

	public static void SetLeaderboardScore (string leaderboard, int score)
	{
		CALVAVEX_ScoresAndAchievements.SubmitScore(leaderboard, score);
	}

	public static void ShowLeaderboards ()
	{
		CALVAVEX_ScoresAndAchievements.ShowAllLeaderboards();
	}

	public static void ShowAchievements ()
	{
		CALVAVEX_ScoresAndAchievements.ShowAchievements();
	}
}

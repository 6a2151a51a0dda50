// Stand-in for Prime31's Google Play Game Services plug-in: the player is signed out and
// both silent and overt sign-in fail. Only a test's own call to PlayGameServices.TestSignIn
// gives an account; then sign-in succeeds, the test's achievement and leaderboard metadata
// are served, and unlocks, reveals and submitted scores are recorded in the public lists.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum GPGLeaderboardTimeScope
	{
		AllTime,
	}

	// state: 0 unlocked, 1 revealed, 2 hidden; type: 0 standard, 1 incremental (as the game reads them).
	public class GPGAchievementMetadata
	{
		public string achievementId;
		public string name;
		public int state = 1;
		public int type;
	}

	public class GPGLeaderboardMetadata
	{
		public string leaderboardId;
		public string title;
		public int order = 1; // 1: larger is better (as the game reads it), else smaller
	}

	public class GPGScore
	{
		public string leaderboardId;
		public long value;
	}

	// Plain delegate fields rather than events, so that PlayGameServices can raise them.
	public static class GPGManager
	{
		public static Action<string> authenticationSucceededEvent;
		public static Action<string> authenticationFailedEvent;
		public static Action userSignedOutEvent;
		public static Action<string> reloadDataForKeySucceededEvent;
		public static Action<string> reloadDataForKeyFailedEvent;
		public static Action<GPGScore> loadCurrentPlayerLeaderboardScoreSucceededEvent;
		public static Action<string, string> loadCurrentPlayerLeaderboardScoreFailedEvent;
	}

	public static class PlayGameServices
	{
		public static readonly List<string> unlockedAchievements = new List<string>();
		public static readonly List<string> revealedAchievements = new List<string>();
		public static readonly List<GPGScore> submittedScores = new List<GPGScore>();

		private static List<GPGAchievementMetadata> achievements;
		private static List<GPGLeaderboardMetadata> leaderboards;
		private static bool signedIn;

		// The stand-in's own test hook (not part of the plug-in): gives the device an account
		// with these achievements and leaderboards and signs it in. Later sign-ins succeed too.
		public static void TestSignIn(List<GPGAchievementMetadata> achievementList, List<GPGLeaderboardMetadata> leaderboardList)
		{
			achievements = achievementList ?? new List<GPGAchievementMetadata>();
			leaderboards = leaderboardList ?? new List<GPGLeaderboardMetadata>();
			Debug.Log("PlayGameServices (stand-in): test account with " + achievements.Count + " achievements, " + leaderboards.Count + " leaderboards");
			authenticate();
		}

		public static void attemptSilentAuthentication()
		{
			Debug.Log("PlayGameServices (stand-in): silent sign-in asked");
			SignIn("Not signed in");
		}

		public static void authenticate()
		{
			Debug.Log("PlayGameServices (stand-in): sign-in asked");
			SignIn("Sign-in failed: no account");
		}

		private static void SignIn(string failure)
		{
			if (achievements == null)
			{
				GPGManager.authenticationFailedEvent?.Invoke(failure);
				return;
			}
			signedIn = true;
			GPGManager.authenticationSucceededEvent?.Invoke("test-player");
			GPGManager.reloadDataForKeySucceededEvent?.Invoke("AllAchievementMetadata");
			GPGManager.reloadDataForKeySucceededEvent?.Invoke("AllLeaderboardMetadata");
		}

		public static bool isSignedIn()
		{
			return signedIn;
		}

		public static void signOut()
		{
			Debug.Log("PlayGameServices (stand-in): sign out");
			signedIn = false;
			GPGManager.userSignedOutEvent?.Invoke();
		}

		public static void showAchievements()
		{
			Debug.Log("PlayGameServices (stand-in): show achievements");
		}

		public static void showLeaderboards()
		{
			Debug.Log("PlayGameServices (stand-in): show leaderboards");
		}

		public static void showLeaderboard(string leaderboardId)
		{
			Debug.Log("PlayGameServices (stand-in): show leaderboard " + leaderboardId);
		}

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			Debug.Log("PlayGameServices (stand-in): unlock " + achievementId);
			unlockedAchievements.Add(achievementId);
			SetState(achievementId, 0);
		}

		// The game increments by int.MaxValue only, i.e. to completion: recorded as an unlock.
		public static void incrementAchievement(string achievementId, int steps)
		{
			Debug.Log("PlayGameServices (stand-in): increment " + achievementId + " by " + steps);
			unlockedAchievements.Add(achievementId);
			SetState(achievementId, 0);
		}

		public static void revealAchievement(string achievementId)
		{
			Debug.Log("PlayGameServices (stand-in): reveal " + achievementId);
			revealedAchievements.Add(achievementId);
			GPGAchievementMetadata a = achievements == null ? null : achievements.Find(x => x.achievementId == achievementId);
			if (a != null && a.state == 2)
			{
				a.state = 1;
			}
		}

		private static void SetState(string achievementId, int state)
		{
			GPGAchievementMetadata a = achievements == null ? null : achievements.Find(x => x.achievementId == achievementId);
			if (a != null)
			{
				a.state = state;
			}
		}

		public static void submitScore(string leaderboardId, long score, string scoreTag)
		{
			Debug.Log("PlayGameServices (stand-in): submit " + score + " to " + leaderboardId);
			submittedScores.Add(new GPGScore { leaderboardId = leaderboardId, value = score });
		}

		public static List<GPGAchievementMetadata> getAllAchievementMetadata()
		{
			return new List<GPGAchievementMetadata>(achievements ?? new List<GPGAchievementMetadata>());
		}

		public static List<GPGLeaderboardMetadata> getAllLeaderboardMetadata()
		{
			return new List<GPGLeaderboardMetadata>(leaderboards ?? new List<GPGLeaderboardMetadata>());
		}

		// Answers with the best score submitted to that leaderboard; fails if there is none.
		public static void loadCurrentPlayerLeaderboardScore(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool friendsOnly)
		{
			GPGLeaderboardMetadata board = leaderboards == null ? null : leaderboards.Find(x => x.leaderboardId == leaderboardId);
			bool larger = board == null || board.order == 1;
			GPGScore best = null;
			foreach (GPGScore s in submittedScores)
			{
				if (s.leaderboardId == leaderboardId && (best == null || (larger ? s.value > best.value : s.value < best.value)))
				{
					best = s;
				}
			}
			if (!signedIn || best == null)
			{
				GPGManager.loadCurrentPlayerLeaderboardScoreFailedEvent?.Invoke(leaderboardId, signedIn ? "No score" : "Not signed in");
				return;
			}
			GPGManager.loadCurrentPlayerLeaderboardScoreSucceededEvent?.Invoke(new GPGScore { leaderboardId = leaderboardId, value = best.value });
		}
	}
}

/*
 * Maps each Achievements value to its Google Play id and unlocks through
 * CALVAVEX_ScoresAndAchievements by that id. InitAchievements must run before UnlockAchievement,
 * or ids is still null.
 */
using System.Collections.Generic;
using UnityEngine;

// The Google Play id of each of the game's achievements
public static class AchievementManager
{
	private static Dictionary<Achievements, string> ids;

	public static void InitAchievements ()
	{
		// A new table on each call, so calling InitAchievements twice doesn't throw on a duplicate
		// Add.
		ids = new Dictionary<Achievements, string>();
		ids.Add(Achievements.MiniSprint, "achievement_mini_sprint");
		ids.Add(Achievements.Sprint, "achievement_sprint");
		ids.Add(Achievements.MegaSprint, "achievement_mega_sprint");
		ids.Add(Achievements.InsaneSprint, "achievement_insane_sprint");
		ids.Add(Achievements.WinAtLife, "achievement_win_at_life");
		ids.Add(Achievements.Walk500Miles, "achievement_walk_500_miles");
		ids.Add(Achievements.NothingsGonnaStopMe, "achievement_nothings_gonna_stop_me");
		ids.Add(Achievements.WorthIt, "achievement_worth_it");
		ids.Add(Achievements.LockTheDoor, "achievement_lock_the_door");
	}

	public static void UnlockAchievement (Achievements achievement)
	{
		// All nine Achievements values are in the table, so every declared value finds an id.
		CALVAVEX_ScoresAndAchievements.UnlockAchievement(ids[achievement]);
	}
}

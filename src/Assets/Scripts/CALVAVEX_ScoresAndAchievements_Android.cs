using UnityEngine;
using LogLevels = LogLevel;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Android implementation. Login, then loading achievement and leaderboard metadata, must all
/// finish before C_ConnectionSuccessful runs.
/// </summary>
public class CALVAVEX_ScoresAndAchievements_Android : CALVAVEX_ScoresAndAchievements 
{
	/* This keeps track of if we've already inited silently (no login in activity sent through), therefore better used instead
	 for if we're going to use a call back or not */

	private bool 	attemptingSilentSignin;
	/// <summary>
	/// Set the first time each data kind is read. Connection success or failure is reported only
	/// once both are set.
	/// </summary>
	private bool 	achievementsLoaded;
	private bool 	leaderboardsLoaded;

	/**< DOCS------------------------------------------------------------------------------------------------------------< */

	protected override void L_Initialise(bool forceLogin)
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) 
		{ 
			Debug.Log("CALVAVEX Achievements: Initialisation - Polling Play services");
		}
		// GPG_AutoSignin defaults to 1. Logout, sign-out or a cancelled silent login set it to 0,
		// and then only a forced login gets past here. This early return never reports a
		// connection result.
		if (!forceLogin && PlayerPrefs.GetInt ("GPG_AutoSignin", 1) == 0)
		{
			if (CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) 
			{ Debug.Log ("CALVAVEX Achievements: Aborting authentication - Player doesn't want to be automatically logged in to GPGS (Player can still attempt to manually login)"); }

			return;//break out of  function that starts a silent login
		}
		// A second unforced call while a silent attempt is still flagged goes straight to the
		// interactive login.
		if (forceLogin || attemptingSilentSignin) 
		{
			attemptingSilentSignin = false;
			PlayGameServices.authenticate ();
		}	
		else
		{
			attemptingSilentSignin = true;
			PlayGameServices.attemptSilentAuthentication ();
		}
	}

	protected override void L_SetUpCallbacks()
	{
		/* Authentication */
		GPGManager.authenticationSucceededEvent 			+= this.GameServicesAuthenticationSuccess;
		GPGManager.authenticationFailedEvent				+= this.GameServicesAuthenticationFail;
		GPGManager.userSignedOutEvent						+= this.GameServicesLogout;

		/* Data */
		GPGManager.reloadDataForKeySucceededEvent			+= this.ReloadDataSuccess;
		GPGManager.reloadDataForKeyFailedEvent				+= this.ReloadDataFail;

		/* Leaderboards */
		GPGManager.loadCurrentPlayerLeaderboardScoreSucceededEvent 	+= this.LeaderboardScoreLoaded;
		GPGManager.loadCurrentPlayerLeaderboardScoreFailedEvent 	+= this.LeaderboardScoreFailedToLoad;
	}
	
	protected override bool L_IsConnected()
	{ return PlayGameServices.isSignedIn(); }
	
	protected override void L_Logout()
	{ PlayGameServices.signOut(); PlayerPrefs.SetInt ("GPG_AutoSignin", 0);}
	
	protected override void L_ShowAchievements()
	{ PlayGameServices.showAchievements(); }
	
	protected override void L_UnlockAchievement(AchievementData achievement)
	{
		/* Increamentals need to recieve a positive int value object with the increment, unlocks just need a true value  */
		if(achievement.isIncremental) PlayGameServices.incrementAchievement(achievement.ID, int.MaxValue);
		else PlayGameServices.unlockAchievement(achievement.ID, true);
	}
	
	protected override void L_RevealAchievement(AchievementData achievement)
	{ PlayGameServices.revealAchievement(achievement.ID); }
	
	protected override void L_ShowAllLeaderboards()
	{ PlayGameServices.showLeaderboards(); }
	
	protected override void L_ShowLeaderboard(string leaderboard, LeaderboardScope scope)
	{ PlayGameServices.showLeaderboard(leaderboard);}
	
	/* NOTE - No time span variant for the Leaderboards that don't have them. */
	protected override void L_SubmitScore(string leaderboard, int newScore)
	{ PlayGameServices.submitScore(leaderboard, newScore,string.Empty); }

	/**< CALLBACK------------------------------------------------------------------------------------------------------------< */

	/* Authentication callbacks */
	private void GameServicesAuthenticationSuccess(string userID)
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.NonFatalError) Debug.Log("CALVAVEX Achievements: Authentication Success - Loaded achievements and leaderboards");
		// A successful login turns auto sign-in back on.
		PlayerPrefs.SetInt ("GPG_AutoSignin", 1);
	}

	private void GameServicesAuthenticationFail(string error)
	{
		/* Only cancel if a silent login is requested, in which case the authenticate request will ask the user to login */
		if (attemptingSilentSignin)
		{ 
			// A cancelled silent login turns auto sign-in off and reports failure, with no
			// interactive retry.
			if (error == "Canceled")
			{
				if (CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) 
				{ Debug.Log ("CALVAVEX Achievements: GPG Silent Login Failed - User cancelled. Will not attempt overt login\nError: " + error); }
				PlayerPrefs.SetInt ("GPG_AutoSignin", 0);
				C_ConnectionFailed(error);
			} 
			else
			{
				/* SilentSigin Indicates automatic login once authenticated - if it's false, will attempt to load with 
				 message */
				attemptingSilentSignin = false;

				/* If we've failed to login silently - try again with native interface */
				if (CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) 
				{ Debug.Log ("CALVAVEX Achievements: GPG Silent Login Failed - Attempting to sign in with interface\nError: " + error); }

				PlayGameServices.authenticate();
			}
		}
		/* Overt login has failed - Report it */
		else
		{
			if(CALVAVEXWrappersCore.LogLevel >= LogLevels.NonFatalError) Debug.Log("CALVAVEX Achievements: GPG Overt Login Failed - Aborting login\nError: " + error);
			C_ConnectionFailed(error);
		}
	}
	
	private void GameServicesLogout()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Achievements: GPG signedout");
		PlayerPrefs.SetInt ("GPG_AutoSignin", 0);
		achievementsLoaded = leaderboardsLoaded = false; // the next login's Init starts empty lists: load them again
		C_LoggedOut ();
	}
	
	/* Data callbacks */
	private void ReloadDataSuccess(string dataString)
	{ 
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Achievements: PGP Data Load Successful - " + dataString);
		// The event does not say which data kind it is for, so the payload text is searched. A
		// payload with neither word changes nothing.
		if (dataString.Contains ("Achievement")) 
		{ GetAchievementData(); } 
		else if (dataString.Contains ("Leaderboard")) 
		{ GetLeaderboardData(); }

		// Whichever data callback arrives second decides the result. For example, achievements
		// fail and then leaderboards succeed, so success is reported.
		if(achievementsLoaded && leaderboardsLoaded) 
		{ C_ConnectionSuccessful(); }
	}

	private void ReloadDataFail(string dataString)
	{ 
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Achievements: PGP Data Load Failed - " + dataString);

		/* This is getting messy due to the lack of an argue back here as to what level was successful / not in data they send back, so just check it! */
		if (dataString.Contains ("Achievement")) 
		{ GetAchievementData(); } 
		else if (dataString.Contains ("Leaderboard")) 
		{ GetLeaderboardData(); }

		// Both kinds are marked loaded even on failure, so the two counterpart callbacks report
		// once between them.
		if(achievementsLoaded && leaderboardsLoaded) 
		{ C_ConnectionFailed(dataString); }
	}

	private void GetAchievementData()
	{
		/* Android can sometimes forget that data has already been reloaded - a double check here is paramount */
		if(achievementsLoaded) return;

		achievementsLoaded = true;

		List<GPGAchievementMetadata> achievements = PlayGameServices.getAllAchievementMetadata();
		
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Achievements: PGP Achievements Loaded - " + achievements.Count + " achievements found");
		for (int i =0; i <achievements.Count; i++)
		{
			/* Add the achievement to the dictionary */
			CALVAVEX_ScoresAndAchievements.achievements.Add(achievements[i].achievementId, new AchievementData(achievements[i].achievementId, (achievements[i].state == 0), (achievements[i].state == 2), achievements[i].type == 1));
			if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Achievements: PGP Login - Achievement Initialised " + achievements[i].name + ", unlocked? " + (achievements[i].state == 0));
		}
	}

	private void GetLeaderboardData()
	{
		/* Android can sometimes forget that data has already been reloaded - a double check here is paramount */
		if(leaderboardsLoaded) return;
		
		leaderboardsLoaded = true;

		List<GPGLeaderboardMetadata> leaderboards = PlayGameServices.getAllLeaderboardMetadata();
		
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Achievements: PGP Leaderboards Loaded - " + leaderboards.Count + " leaderboards found");
		for (int i =0; i <leaderboards.Count; i++)
		{
			// order 1 is stored as positiveIsBetter. Each score load is requested right after its
			// entry is added, so the loaded event finds the key.
			CALVAVEX_ScoresAndAchievements.leaderboards.Add(leaderboards[i].leaderboardId, new LeaderboardData(leaderboards[i].leaderboardId, leaderboards[i].order == 1));
			if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Achievements: PGP Login - Leaderboards Initialised " + leaderboards[i].title);

			PlayGameServices.loadCurrentPlayerLeaderboardScore(leaderboards[i].leaderboardId, GPGLeaderboardTimeScope.AllTime, false);
		}
	}

	/* Leaderboards score load */
	private void LeaderboardScoreLoaded(GPGScore leaderboardData)
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) 
		{ Debug.Log("CALVAVEX Achievements: GPG Leaderboards - Got data for " + leaderboardData.leaderboardId + ". Score: " + leaderboardData.value); }
		// The loaded value replaces the cache with no better-or-worse check. The indexer throws if
		// this id was not added in GetLeaderboardData.
		CALVAVEX_ScoresAndAchievements.leaderboards[leaderboardData.leaderboardId].SetScore((int)leaderboardData.value);
	}

	private void LeaderboardScoreFailedToLoad(string leaderboard, string error)
	{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.NonFatalError) Debug.Log("CALVAVEX Achievements: GPG Leaderboards - Failed to get data for " + leaderboard + "\nError: " + error); }
}

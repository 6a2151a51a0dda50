using UnityEngine;
using LogLevels = LogLevel;
using System;
using System.Collections.Generic;

/// <summary>
/// Local cache of one achievement's state, filled from platform metadata at login.
/// </summary>
public class AchievementData
{
	public string ID { get; private set; }
	public bool isUnlocked { get; private set; }
	public bool isHidden { get; private set; }
	public bool isIncremental { get; private set; }

	public AchievementData(string ID, bool unlocked, bool hidden, bool incremental=false)
	{
		this.ID = ID;
		isHidden = hidden;
		isUnlocked = unlocked;
		isIncremental = incremental;
	}

	/// <summary>
	/// Changes only the cached state. Telling the platform is left to the caller.
	/// </summary>
	public void Unlock(){isUnlocked = true;}
	public void SetHideState(bool hidden){isHidden = hidden;}
}

/// <summary>
/// Local cache of the player's best known score for one leaderboard.
/// </summary>
public class LeaderboardData
{
	public string ID{ get; private set; }
	public int score{ get; private set; }
	public bool positiveIsBetter{ get; private set; }

	public LeaderboardData(string ID, bool positiveIsBetter)
	{
		this.ID = ID;
		this.positiveIsBetter = positiveIsBetter;
		// The start value is the worst possible score in the leaderboard's direction, so the first
		// real score always counts as better. For example, with positiveIsBetter, int.MinValue <
		// 0.
		score = positiveIsBetter ? int.MinValue : int.MaxValue;
	}

	/// <summary>
	/// Overwrites with no better-or-worse check. SubmitScore does that check itself.
	/// </summary>
	public void SetScore(int newScore){score = newScore;}
	
}

/// <summary>
/// Static front end for achievements and leaderboards. It caches data in the two dictionaries once
/// the platform has loaded it.
/// </summary>
public class CALVAVEX_ScoresAndAchievements : MonoBehaviour 
{
	/// <summary>
	/// True once a platform instance exists and login has started, not once it has succeeded. Use
	/// IsConnected for that.
	/// </summary>
	public static 	bool IsInitialised				{ get; private set; }	// If the platform wrapper has been created and set up

	protected static CALVAVEX_ScoresAndAchievements Instance;		// Singleton instance of this class
	/// <summary>
	/// Null until the first Init and emptied by every later Init. Lookups made before the platform
	/// reloads data find no entries.
	/// </summary>
	protected static Dictionary<string, AchievementData> achievements;
	protected static Dictionary<string, LeaderboardData> leaderboards;

	/// <summary>
	/// One-shot: cleared after the first connection result.
	/// </summary>
	private Action<bool> 	onConnectionResult;						// Called right after the login attempt, true where login is successfull
	private Action 			onLogoutResults;						// Called after user has logged out
	
	/**< DOCS------------------------------------------------------------------------------------------------------------< */

	/*! Initialises the class by creating the correct support for the platform the build is being compiled for. Any calls to the class will be
		ignored until this initialisation is run. Insure the fuctionality to the other classes are provided. */
	public static void Init(Action<bool> connectionResults=null)	{ Init(false, connectionResults); }
	/// <summary>
	/// Same as Init but forces an interactive login.
	/// </summary>
	public static void Login(Action<bool> connectionResults=null)	{ Init(true, connectionResults); }

	/*! This will automatically call for the user to login silently to their secure service using current credentials if they havn't done so. If forceConnect is 
		true, the user will be asked to log on.*/
	private static void Init(bool forceConnect, Action<bool> connectionResults=null)
	{
		// The instance is created once; the dictionaries below are replaced on every call,
		// including reconnects from ShowAchievements and ShowLeaderboard.
		if(Instance == null)
		{
			Instance = CALVAVEXWrappersCore.CreateComponentInstance<CALVAVEX_ScoresAndAchievements_Android>();
		}

		achievements = new Dictionary<string, AchievementData>();
		leaderboards = new Dictionary<string, LeaderboardData>();

		/* No instance has been created - Wrapper not supported on platform */
		if(Instance == null)
		{
			if(CALVAVEXWrappersCore.LogLevel >= LogLevels.NonFatalError) Debug.Log("CALVAVEX Achievements: Instantiation failed");
			// Without a wrapper the result is reported at once, with false.
			IsInitialised = false;
			if(connectionResults!=null) connectionResults(false);
		}
		/* Setup & login */
		else
		{			
			// Set before L_Initialise, since the platform may report the result during that call.
			// A still-pending callback from an earlier attempt is dropped.
			Instance.onConnectionResult = connectionResults;
			Instance.L_SetUpCallbacks();
			/* Force a login if this function is called */
			Instance.L_Initialise(forceConnect);

			IsInitialised = true;
		}
	}
	
	/*! Returns true if a secure connection has been completed */ 
	public static bool IsConnected()
	{
		// False when no instance exists, without calling into the platform.
		return Instance != null && Instance.L_IsConnected();
	}

	/*! If the user is connected to their secure service will log out */
	public static void Logout(Action logoutCallback=null)
	{
		// The callback still runs when already logged out, so callers always get it once.
		if (!IsConnected()) 
		{ 
			if (CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log ("CALVAVEX Achievements: Logout Error - Already loged out");
			if (logoutCallback != null) logoutCallback ();
		}
		else
		{
			Instance.onLogoutResults = logoutCallback; 
			Instance.L_Logout();
		}
	}

	/*! Shows native player achievment menu. If not connected, connection process will be started */
	public static bool ShowAchievements()
	{
		if(!IsConnected())
		{
			if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Achievements: Show Achievements - No Connection");
			if(Instance == null) return false;
			// Starts a forced login. On success C_ReconnectForAchievements calls this method
			// again, which then shows the menu; on failure nothing is shown. The false return only
			// means "not shown yet".
			Init(true, Instance.C_ReconnectForAchievements);
			return false;
		}

		Instance.L_ShowAchievements();
		return true;
	}

	/*! Unlocks an achievement specified by a string id */
	public static void UnlockAchievement(string achievement)
	{
		if(!IsConnected())
		{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Achievements: Unlock Achievement - No Connection"); return;}

		// Ids not loaded from the platform are ignored with a warning, so unlocks sent before data
		// loads are dropped.
		if (achievements.ContainsKey (achievement)) 
		{
			if (achievements[achievement].isUnlocked) {
				if (CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log ("CALVAVEX Achievements: Unlock Achievement - Achievement already unlocked: " + achievement); return;
			}
			
			// Marked locally before the platform call, so repeated calls return early and reach
			// the platform once.
			achievements[achievement].Unlock();
			Instance.L_UnlockAchievement(achievements[achievement]);
		}
		else
		{ if (CALVAVEXWrappersCore.LogLevel >= LogLevels.Warnings) Debug.Log ("CALVAVEX Achievements: Unlock Achievement Warning - No achievement defined: " + achievement); return; }
	}
	
	/*! Reveals a hidden achievement by it's id */
	public static void RevealAchievement(string achievement)
	{
		if(!IsConnected())
		{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Achievements: Reveal Achievement - No Connection"); return;}

		if (achievements.ContainsKey(achievement))
		{
			Instance.L_RevealAchievement(achievements[achievement]);
		}
		else
		{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Warnings) Debug.Log("CALVAVEX Achievements: Reveal Achievement Warning - No achievement defined: " + achievement); return;}
	}

	/*! Returns bool if the achievement has been unlocked */
	public static bool IsAchievementUnlocked(string achievement)
	{ 
		// The null check covers calls made before the first Init.
		if (achievements != null && achievements.ContainsKey(achievement))
		{
			return achievements[achievement].isUnlocked;
		}
		else
		{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Warnings) Debug.Log("CALVAVEX Achievements: Is Achievement Unlocked Warning - No achievement defined: " + achievement); return false;}
	}
	
	/*! Returns bool if the achievement is hidden */
	public static bool IsAchievementHidden(string achievement)
	{ 
		if (achievements != null && achievements.ContainsKey(achievement))
		{
			// An unlocked achievement never counts as hidden, whatever its hidden flag says.
			return  ! achievements[achievement].isUnlocked && achievements[achievement].isHidden;
		}
		else
		{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Warnings) Debug.Log("CALVAVEX Achievements: Is Achievement Hidden Warning - No achievement defined: " + achievement); return false;}
	}

	/** END ---------------- ACHIEVEMENTS ---------------- END **/
	/** START ---------------- LEADERBOARDS ---------------- START **/
	
	/*! Shows all leaderboards, if not logged in, this method will forcibly login when IsConnected is false */
	public static void ShowAllLeaderboards()
	{
		if(!IsConnected())
		{
			if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Leaderboards: Show All Leaderboards - No Connection");
			if(Instance == null) return;
			Init(true, Instance.C_ReconnectForLeaderboards);
			return;
		}

		Instance.L_ShowAllLeaderboards();
	}

	/*! Shows a nominated leaderboard, if not logged in, this method will forcibly login when IsConnected is false */
	public static void ShowLeaderboard(string leaderboard, LeaderboardScope scope)
	{
		if(!IsConnected())
		{
			if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Leaderboards: Show Leaderboard - No Connection");
			if(Instance == null) return;
			// Retries this same leaderboard after a successful login. A failed login shows
			// nothing.
			Init(true, success => { if (success) ShowLeaderboard(leaderboard, scope); });
			return;
		}
	
		if(leaderboards.ContainsKey(leaderboard))
		{
			Instance.L_ShowLeaderboard(leaderboard, scope);
		}
		else
		{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Warnings) Debug.Log("CALVAVEX Achievements: Show Leaderboard Warning - No Leaderboard defined: " + leaderboard); return;}
	}

	/*! Posts a score to a nominated leaderboard */
	public static void SubmitScore(string leaderboard, int newScore)
	{
		if(!IsConnected())
		{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Leaderboards: Submit Score - No Connection"); return;}

		if(leaderboards.ContainsKey(leaderboard))
		{
			// Every score goes to the platform. The cache keeps only the better one: with
			// positiveIsBetter and 120 cached, submitting 90 sends 90 but leaves 120.
			Instance.L_SubmitScore(leaderboard, newScore);
			if((leaderboards[leaderboard].positiveIsBetter && leaderboards[leaderboard].score < newScore) ||
			   (!leaderboards[leaderboard].positiveIsBetter && leaderboards[leaderboard].score > newScore)) leaderboards[leaderboard].SetScore(newScore);
		}
		else
		{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Warnings) Debug.Log("CALVAVEX Achievements: Submit Score Warning - No Leaderboard defined: " + leaderboard); return;}
	}

	/*! Returns score of the given leaderboard id */
	public static int GetScore(string leaderboard)
	{
		// The null check matters: Dictionary.ContainsKey throws on a null key. -1 is returned both
		// when not connected and when the id is unknown.
		if(IsConnected() && leaderboard != null && leaderboards.ContainsKey(leaderboard))
		{
			return leaderboards[leaderboard].score;
		}
		else
		{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Warnings) Debug.Log("CALVAVEX Leaderboard: Get Score - No leaderboard defined: " + leaderboard); return -1;}
	}

	/**< CALLBACKS------------------------------------------------------------------------------------------------------------< */

	/*! Callback after native code has returned a successful connection and has finished initialising all data */
	protected void C_ConnectionSuccessful()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log ("CALVAVEX Achievements: Connection Successful");
		if (onConnectionResult != null) onConnectionResult (true);
		// Cleared so a later success or failure event does not report to the same caller twice.
		onConnectionResult = null;
	}

	/*! Callback after native code has failed connection & initialisation */
	protected void C_ConnectionFailed(string error)
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.NonFatalError) Debug.Log ("CALVAVEX Achievements: Connection Failed - " + error);
		if (onConnectionResult != null) onConnectionResult (false);
		onConnectionResult = null;
	}

	/*! Callback when the playser logged out */
	protected void C_LoggedOut()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log ("CALVAVEX Achievements: Logged out");
		// One-shot, like the connection callback.
		if (onLogoutResults != null) onLogoutResults ();
		onLogoutResults = null;
	}

	/*! After a delayed login initialisation, runs all final processes if successful */
	private void C_ReconnectForAchievements(bool success)
	{
		if (success) ShowAchievements ();
	}

	private void C_ReconnectForLeaderboards(bool success)
	{
		if (success) ShowAllLeaderboards ();
	}

	/**< ABSTRACTS------------------------------------------------------------------------------------------------------------< */

	protected virtual void L_Initialise(bool forceLogin)
	{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Achievements: Initialised - No Plugin"); }

	protected virtual void L_SetUpCallbacks()
	{  }
	
	protected virtual bool L_IsConnected()
	{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Achievements: Is Connected? - No Plugin"); return false;}
	
	protected virtual void L_Logout()
	{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Achievements: Logout - No Plugin"); }
	
	protected virtual void L_ShowAchievements()
	{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Achievements: Show Achievements - No Plugin"); }

	protected virtual void L_UnlockAchievement(AchievementData achievement)
	{  if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Achievements: Unlock Achievement - No Plugin"); }
	
	protected virtual void L_RevealAchievement(AchievementData achievement)
	{  if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Achievements: Reveal Achievement - No Plugin"); }
	
	protected virtual void L_ShowAllLeaderboards()
	{  if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Leaderboards: Show All Leaderboards - No Plugin"); }

	protected virtual void L_ShowLeaderboard(string leaderboard, LeaderboardScope scope)
	{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Leaderboards: Show Leaderboard - No Plugin"); }

	protected virtual void L_SubmitScore(string leaderboard, int newScore)
	{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Leaderboards: Submit Score - No Plugin"); }
}

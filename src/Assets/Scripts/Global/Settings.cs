/*
 * Holds the player's options and totals as static fields; LoadData reads them from PlayerPrefs and
 * SaveData writes them back under the same keys. When a key is missing, LoadData turns audio, hold
 * mode and growing planets on, picks single-player, and leaves the rest zero or off. SaveData ends
 * with PlayerPrefs.Save, which writes the values to storage.
 */
using UnityEngine;

// The player's settings and progress, kept in PlayerPrefs
public static class Settings
{
	public static bool AudioOn = true;
	public static bool Premium;
	public static bool AdsEnabled = true;
	public static bool HoldMode = true;
	public static bool PlanetsGrow = true;
	public static bool SpeedsUp;
	public static bool HumbleBundle;
	public static int RateCount;
	public static int TotalDeaths;
	public static int TotalDistance;
	public static Characters PlayerCharacter;
	public static TrailType PlayerTrail;
	public static Themes selectedTheme;
	public static GameMode GameMode;
	/// <summary>
	/// One entry per supported player, stored as "multiplayerCharacter0", "multiplayerCharacter1"
	/// and so on.
	/// </summary>
	public static Characters[] MultiplayerCharacters = new Characters[InputManager.SupportedPlayers];

	public static bool ShowAds
	{
		get { return AdsEnabled && !Premium; }
	}

	public static void LoadData ()
	{
		// The "soundOn" key holds 0 for on and 1 for off, as SaveData writes it, so a missing key
		// means audio on.
		AudioOn = PlayerPrefs.GetInt("soundOn", 0) == 0;
		Premium = PlayerPrefs.GetInt("premium", 0) == 1;
		HoldMode = PlayerPrefs.GetInt("holdMode", 1) == 1;
		PlanetsGrow = PlayerPrefs.GetInt("planetsGrow", 1) == 1;
		SpeedsUp = PlayerPrefs.GetInt("speedsUp", 0) == 1;
		HumbleBundle = PlayerPrefs.GetInt("humbleBundle", 0) == 1;
		RateCount = PlayerPrefs.GetInt("rateCount", 0);
		TotalDeaths = PlayerPrefs.GetInt("totalDeaths", 0);
		TotalDistance = PlayerPrefs.GetInt("totalDistance", 0);
		// Enums are stored as ints and cast back as they are.
		PlayerCharacter = (Characters)PlayerPrefs.GetInt("playerCharacter", 0);
		PlayerTrail = (TrailType)PlayerPrefs.GetInt("playerTrail", 0);
		selectedTheme = (Themes)PlayerPrefs.GetInt("selectedTheme", 0);
		GameMode = (GameMode)PlayerPrefs.GetInt("gameMode", (int)GameMode.SinglePlayer);
		for (int i = 0; i < MultiplayerCharacters.Length; i++)
		{
			MultiplayerCharacters[i] = (Characters)PlayerPrefs.GetInt("multiplayerCharacter" + i, 0);
		}
	}

	public static void SaveData ()
	{
		PlayerPrefs.SetInt("soundOn", AudioOn ? 0 : 1);
		PlayerPrefs.SetInt("premium", Premium ? 1 : 0);
		PlayerPrefs.SetInt("holdMode", HoldMode ? 1 : 0);
		PlayerPrefs.SetInt("planetsGrow", PlanetsGrow ? 1 : 0);
		PlayerPrefs.SetInt("speedsUp", SpeedsUp ? 1 : 0);
		PlayerPrefs.SetInt("humbleBundle", HumbleBundle ? 1 : 0);
		PlayerPrefs.SetInt("rateCount", RateCount);
		PlayerPrefs.SetInt("totalDeaths", TotalDeaths);
		PlayerPrefs.SetInt("totalDistance", TotalDistance);
		PlayerPrefs.SetInt("playerCharacter", (int)PlayerCharacter);
		PlayerPrefs.SetInt("playerTrail", (int)PlayerTrail);
		PlayerPrefs.SetInt("selectedTheme", (int)selectedTheme);
		PlayerPrefs.SetInt("gameMode", (int)GameMode);
		for (int i = 0; i < MultiplayerCharacters.Length; i++)
		{
			PlayerPrefs.SetInt("multiplayerCharacter" + i, (int)MultiplayerCharacters[i]);
		}
		PlayerPrefs.Save();
	}
}

/*
 * Holds run and saved score state as statics backed by PlayerPrefs. Reset reloads coins and saved
 * bests and zeroes the run's score and distance. SetDistance only raises the distance and
 * refreshes the label. RecordScores adds the run to the total and saves any new bests.
 */
using UnityEngine;

public class ScoreManager : MonoSingleton<ScoreManager>
{
	public static int Coins { get; private set; }
	public static int Score { get; private set; }
	public static int Highscore { get; private set; }
	public static float Distance { get; private set; }
	public static float DistanceHighscore { get; private set; }
	public static float TotalDistance { get; private set; }
	private static ScoreManager Instance;
	public UILabel scoreDisplay;
	[SerializeField] private bool clearDataOnStartup = false;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
		Reset();
	}

	public static void Reset() {
		// Coins are saved on every change, so reloading loses nothing; run score and distance are
		// discarded.
		Coins = PlayerPrefs.GetInt("coins", 0);
		Score = 0;
		Highscore = PlayerPrefs.GetInt("highscore", 0);
		Distance = 0;
		DistanceHighscore = PlayerPrefs.GetFloat("distance", 0);
		TotalDistance = PlayerPrefs.GetFloat("totaldistance", 0);
		SetScoreText();
	}

	public static void AddToCoins(int amount) {
		Coins += amount;
		PlayerPrefs.SetInt("coins", Coins);
	}

	/// <summary>
	/// Meant once per run: each call adds Distance to the total again.
	/// </summary>
	public static void RecordScores() {
		TotalDistance += Distance;
		PlayerPrefs.SetFloat("totaldistance", TotalDistance);

		if (Score > Highscore) {
			Highscore = Score;
			PlayerPrefs.SetInt("highscore", Highscore);
		}

		if (Distance > DistanceHighscore) {
			DistanceHighscore = Distance;
			PlayerPrefs.SetFloat("distance", DistanceHighscore);
		}
	}

	public static void AddToScore(int amount) {
		Score += amount;
	}

	public static void SetDistance(float distance) {
		// Keeps the run's maximum, so falling back never lowers the distance.
		if (distance > Distance) {
			Distance = distance;
			SetScoreText();
		}
	}

	/// <summary>
	/// True only until RecordScores raises Highscore to Score.
	/// </summary>
	public static bool IsNewHighscore() {
		return Score > Highscore;
	}

	public static bool IsNewBestDistance() {
		return Distance > DistanceHighscore;
	}

	public static void SetScoreText() {
		// Skips the label until Awake sets Instance; it shows distance / 10 truncated, so 57.3
		// shows 5.
		if (Instance != null) {
			Instance.scoreDisplay.text = ((int)(Distance / 10)).ToString();
		}
	}
}

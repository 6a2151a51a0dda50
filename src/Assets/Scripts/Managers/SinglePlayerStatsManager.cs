using UnityEngine;

public class SinglePlayerStatsManager : MonoSingleton<SinglePlayerStatsManager>
{
    private static SinglePlayerStatsManager Instance;
    [SerializeField]
    private bool clearDataOnStartup;

    /// <summary>
    /// Number of deaths over game's lifetime.
    /// </summary>
    public static float Deaths { get; private set; }

    /// <summary>
    /// Distance travelled from last death to current one.
    /// </summary>
    public static float Distance { get; private set; }

    /// <summary>
    /// Best distance travelled in a single run.
    /// </summary>
    public static float DistanceHighscore { get; private set; }

    /// <summary>
    /// Distance travelled between all save files.
    /// </summary>
    public static float TotalDistance { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        Reset();
        Instance = this;
    }

    /// <summary>
    /// Load stats from PlayerPrefs.
    /// </summary>
    public static void Reset()
    {
        Distance = 0f;

        Deaths = PlayerPrefs.GetFloat("stats_deaths_total", 0f);
        if (Deaths == 0f)
        {
            Deaths = PlayerPrefs.GetInt("stats_total_deaths", 0);
        }

        DistanceHighscore = PlayerPrefs.GetFloat("stats_distance_highscore", 0f);
        if (DistanceHighscore == 0f)
        {
            DistanceHighscore = PlayerPrefs.GetFloat("distance", 0f);
        }

        TotalDistance = PlayerPrefs.GetFloat("stats_distance_total", 0f);
        if (TotalDistance == 0f)
        {
            TotalDistance = PlayerPrefs.GetFloat("totaldistance", 0f);
        }
    }

    /// <summary>
    /// Save stats to PlayerPrefs.
    /// </summary>
    public static void RecordScores(float distance)
    {
        EndLevelMenu.processedEndRun = false;

        ++Deaths;
        PlayerPrefs.SetFloat("stats_deaths_total", Deaths);

        Distance = Mathf.Floor(distance * 0.1f) * 10;
        TotalDistance += Distance;
        PlayerPrefs.SetFloat("stats_distance_total", TotalDistance);

        if (Distance > DistanceHighscore)
        {
            DistanceHighscore = Distance;
            PlayerPrefs.SetFloat("stats_distance_highscore", DistanceHighscore);
        }
    }
}

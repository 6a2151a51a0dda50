/// <summary>
/// The time range a leaderboard covers: daily, weekly or all time.
/// </summary>
public enum LeaderboardScope
{
	Daily,
	Weekly,
	AllTime
}

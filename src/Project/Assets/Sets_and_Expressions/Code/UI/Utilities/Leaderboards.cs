/// <summary>
/// Leaderboards; only BestDistance, which LeaderboardManager maps to its id.
/// </summary>
public enum Leaderboards
{
	BestDistance
}

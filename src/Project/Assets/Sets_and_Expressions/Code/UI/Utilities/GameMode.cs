/// <summary>
/// Game modes: None is -1, single player is 0 and the multiplayer variants are 1 to 6.
/// </summary>
public enum GameMode
{
	None = -1,
	SinglePlayer = 0,
	MPTimeLimit = 1,
	MPDistanceLimit = 2,
	MPSurvival = 3,
	MPSurvivalDestruction = 4,
	MPAllIn = 5,
	MPAllInDestruction = 6,
	MAX
}

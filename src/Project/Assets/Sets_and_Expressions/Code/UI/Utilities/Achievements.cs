/// <summary>
/// Nine achievements; AchievementManager maps each to its Google Play id.
/// </summary>
public enum Achievements
{
	MiniSprint,
	Sprint,
	MegaSprint,
	InsaneSprint,
	WinAtLife,
	Walk500Miles,
	NothingsGonnaStopMe,
	WorthIt,
	LockTheDoor
}

/// <summary>
/// Tutorial steps from DoNothing to TutorialFinished; values count up from 0.
/// </summary>
public enum TutorialState
{
	DoNothing,
	Begin,
	InitialMessage,
	MovingAgain,
	BeginLoop,
	FirstLoop,
	LoopReleased,
	LoopBackOn,
	LoopFinished,
	TutorialFinished
}

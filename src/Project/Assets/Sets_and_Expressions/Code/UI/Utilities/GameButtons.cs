/// <summary>
/// Logical input buttons; MAX follows the real buttons, and AllAny comes after it.
/// </summary>
public enum GameButtons
{
	Confirm,
	Cancel,
	AltX,
	AltY,
	Pause,
	MAX,
	AllAny,
}

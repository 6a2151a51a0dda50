/// <summary>
/// Input phases: none, pressed, held, released, or a double tap.
/// </summary>
public enum InputState
{
	None,
	Pressed,
	Held,
	Released,
	DoubleTap
}

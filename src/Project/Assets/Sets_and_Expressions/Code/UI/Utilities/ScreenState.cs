/// <summary>
/// A screen's transition phase: opening, open, closing, or closed.
/// </summary>
public enum ScreenState
{
	Opening,
	Open,
	Closing,
	Closed
}

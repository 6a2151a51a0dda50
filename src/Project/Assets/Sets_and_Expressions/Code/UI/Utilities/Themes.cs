/// <summary>
/// Themes; Random is -1, so Normal is 0, the default Settings loads.
/// </summary>
public enum Themes
{
	Random = -1,
	Normal,
	Xmas,
	Xmas2015,
	AusDay,
	ChineseNY,
	Humble,
	Steam
}

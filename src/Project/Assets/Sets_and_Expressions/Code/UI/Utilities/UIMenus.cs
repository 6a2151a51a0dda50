/// <summary>
/// Menu screens; None is -1, and Count, the last value, is ten.
/// </summary>
public enum UIMenus
{
	None = -1,
	MainMenu,
	GameScreen,
	EndLevelScreen,
	Settings,
	Characters,
	Trails,
	Themes,
	Players,
	EndMultiplayer,
	DisplaySettings,
	Count
}

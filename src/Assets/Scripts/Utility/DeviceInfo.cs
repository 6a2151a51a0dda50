using UnityEngine;



public static class DeviceInfo
{
	private static bool dataInitialised = false;

	public static string Platform { get; private set; }
	public static string OS { get; private set; }
	public static float ScreenRatio { get; private set; }
	public static bool  IsLandscapeDisplay { get; private set; }
    public static float FPS
    {
        get
        {
            return NGUIfps.FPS;
        }
    }
	
	public static void InitData ()
	{
		// Runs only once, so later calls keep the first screen size even if the orientation
		// changes.
		if (dataInitialised)
		{
			return;
		}

		dataInitialised = true;

		// Get the platform
		Platform = "DESKTOP";

		{
			Platform = "GOOGLE";
		}

		// Get the operating system
		OS = "UNKNOWN";

        {
            OS = "ANDROID";
        }

		// Get the ratio of the screen
		ScreenRatio = (float)Screen.height / Screen.width;

		// Correct orientation issues when playing on a big screen
		IsLandscapeDisplay = ScreenRatio < 1f;
		if (IsLandscapeDisplay)
		{
			ScreenRatio = 1f / ScreenRatio;
		}
	}
}

/*
 * Theme choice button: choosing it applies the theme through CustomisationManager, reports it, and
 * unlocks it if it is Unlockable. A refresh reads the stored lock state and selects the button
 * when its theme is Settings.selectedTheme.
 */
using UnityEngine;
using System;

public class ThemeButton : CustomiseButton
{
	public Themes myTheme;

	public override void ButtonSelected()
	{
		Debug.Log("Theme changed: " + Enum.GetName(typeof(Themes), myTheme));
		CustomisationManager.SetTheme(myTheme);
		CALVAVEX_Analytics.LogEvent("customise-theme", false, "THEME", Enum.GetName(typeof(Themes), myTheme));
		if (lockState == LockState.Unlockable)
		{
			CustomisationManager.SetLockState(myTheme, LockState.Unlocked);
			RefreshLockedState();
		}
	}

	public override void RefreshLockedState()
	{
		lockState = CustomisationManager.GetLockState(myTheme);
		base.RefreshLockedState();
		if (myTheme == Settings.selectedTheme)
		{
			buttonObject.Select(true);
		}
	}
	
	/// <summary>
	/// The state is stored first so that the refresh reads it back.
	/// </summary>
	public override void SetLockedState(LockState newState)
	{
		CustomisationManager.SetLockState(myTheme, newState);
		RefreshLockedState();
	}
}

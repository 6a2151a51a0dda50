/*
 * Character choice button: choosing it stores the character in Settings, reports it through
 * CALVAVEX_Analytics, turns an Unlockable entry into Unlocked, and keeps the Xmas2015 theme paired
 * with the three Xmas2015 characters.
 */
using UnityEngine;
using System;

public class CharacterButton : CustomiseButton
{
	public Characters myCharacter;

	public override void ButtonSelected()
	{
		Debug.Log("Character changed: " + Enum.GetName(typeof(Characters), myCharacter));
		Settings.PlayerCharacter = myCharacter;
		CALVAVEX_Analytics.LogEvent("customise-character", false, "CHARACTER", Enum.GetName(typeof(Characters), myCharacter));
		// Choosing an Unlockable character is what unlocks it, and the refresh then redraws the
		// button from the newly stored state.
		if (lockState == LockState.Unlockable)
		{
			CustomisationManager.SetLockState(myCharacter, LockState.Unlocked);
			RefreshLockedState();
		}
		// These three characters force the Xmas2015 theme, and choosing any other character while
		// that theme is active falls back to Random.
		if (myCharacter == Characters.Xmas2015Reindeer || myCharacter == Characters.Xmas2015Santa || myCharacter == Characters.Xmas2015SantaSki)
		{
			CustomisationManager.SetTheme(Themes.Xmas2015);
		}
		else if (Settings.selectedTheme == Themes.Xmas2015)
		{
			// revert to a random theme
			CustomisationManager.SetTheme(Themes.Random);
		}
	}

	public override void RefreshLockedState()
	{
		lockState = CustomisationManager.GetLockState(myCharacter);
		base.RefreshLockedState();
		if (myCharacter == Settings.PlayerCharacter)
		{
			buttonObject.Select(true);
		}

		// Every visible character except Random gets a 200-high icon sized from its width and set
		// 100 below its bottom anchor.
		if (lockState != LockState.Hidden && myCharacter != Characters.Random)
		{
			buttonObject.icon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			buttonObject.icon.bottomAnchor.absolute = -100;
			buttonObject.icon.height = 200;

			if (myCharacter == Characters.Xmas2015Reindeer || myCharacter == Characters.Xmas2015Santa || myCharacter == Characters.Xmas2015SantaSki) buttonObject.bg.color = Colors.Xmas2015TextDark;
		}
	}
	
	public override void SetLockedState(LockState newState)
	{
		CustomisationManager.SetLockState(myCharacter, newState);
		RefreshLockedState();
	}
}

/*
 * Trail choice button: choosing it stores the trail in Settings.PlayerTrail, reports it, and
 * unlocks it if it is Unlockable. A refresh reads the stored lock state and selects the button for
 * the current trail.
 */
using UnityEngine;
using System;

public class TrailButton : CustomiseButton
{
	public TrailType myTrail;

	public override void ButtonSelected()
	{
		Debug.Log("Trail changed: " + Enum.GetName(typeof(TrailType), myTrail));
		Settings.PlayerTrail = myTrail;
		CALVAVEX_Analytics.LogEvent("customise-trail", false, "TRAIL", Enum.GetName(typeof(TrailType), myTrail));
		// The unlock is stored through CustomisationManager before the refresh redraws the button.
		if (lockState == LockState.Unlockable)
		{
			CustomisationManager.SetLockState(myTrail, LockState.Unlocked);
			RefreshLockedState();
		}
	}

	public override void RefreshLockedState()
	{
		lockState = CustomisationManager.GetLockState(myTrail);
		base.RefreshLockedState();
		if (myTrail == Settings.PlayerTrail)
		{
			buttonObject.Select(true);
		}
	}
	
	public override void SetLockedState(LockState newState)
	{
		CustomisationManager.SetLockState(myTrail, newState);
		RefreshLockedState();
	}
}

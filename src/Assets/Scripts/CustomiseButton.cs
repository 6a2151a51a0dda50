/*
 * Abstract base for customisation menu buttons. Init must run first to link the sibling
 * CustomiseButtonObject and its menu, and subclasses fill lockState from CustomisationManager
 * before calling the base refresh.
 */
using UnityEngine;

public abstract class CustomiseButton : MonoBehaviour
{
	[SerializeField]
	public CustomiseButtonObject buttonObject;
	
	public bool IsHidden { get; private set; }

	public LockState oldLockState = (LockState)(-1);
	public LockState lockState = (LockState)(-1);

	public void Init(CustomiseMenu parentMenu)
	{
		buttonObject = GetComponent<CustomiseButtonObject>();
		buttonObject.menu = parentMenu;
		buttonObject.customiseButton = this;
	}

	public void Select(bool selected)
	{
		buttonObject.Select(selected);
	}
	
	public abstract void ButtonSelected();
	public abstract void SetLockedState(LockState newState);
	
	public virtual void RefreshLockedState()
	{
		// The redraw is skipped while lockState equals oldLockState, and both start at -1 cast to
		// LockState.
		if (lockState == oldLockState) return;

		// Only Hidden assets flagged hideIfLocked count as hidden, and only Unlockable ones get
		// the menu's newly-unlocked highlight.
		IsHidden = lockState == LockState.Hidden && buttonObject.asset.hideIfLocked;
		buttonObject.SetButtonLocked(lockState != LockState.Locked);
		buttonObject.SetButtonHighlight(false, lockState == LockState.Unlockable, buttonObject.menu.newlyUnlockedColour);
		buttonObject.SetRequirementText(lockState != LockState.Locked);
	}
}

/*
 * A single tile in the customisation menu. It shows a CustomisationAsset's thumbnail, and either
 * the asset's name or its unlock requirement. It switches between locked and unlocked visuals and
 * sends selection back to the owning CustomiseButton and CustomiseMenu. The selected highlight and
 * the newly-unlocked highlight never show together, and the alert highlight follows the
 * newly-unlocked one. The menu and customiseButton fields must be set before Pressed, Select or
 * the zero-distance path in SetRequirementText run.
 */
using UnityEngine;

public class CustomiseButtonObject : MonoBehaviour
{
	[HideInInspector]
	public CustomiseMenu menu;
	[HideInInspector]
	public CustomiseButton customiseButton;
	[HideInInspector]
	public CustomisationAsset asset;
	
	[SerializeField]
	private GameObject lockedContainer, unlockedContainer;
	public UISprite bg;
	public UI2DSprite icon;
	public UILabel requirement;
	public UISprite highlight, newHighlight, alertHighlight;

	[SerializeField]
	private UIButton uiButton;

	public UI2DSprite lockedIcon;
	public UILabel flavourText;

	public void SetData(CustomisationAsset asset)
	{
		this.asset = asset;
		icon.sprite2D = asset.thumbnail;
		// Clears both highlights, so a tile given a new asset does not keep the previous asset's
		// selection or new-unlock marker.
		SetButtonHighlight(false, false);
	}

	public void SetRequirementText(bool unlocked)
	{
		if (asset == null) return;
		if (unlocked)
		{
			requirement.text = asset.assetName;
		}
		else
		{
			switch (asset.unlockCondition)
			{
				case UnlockCondition.Distance:
					requirement.text = asset.distance.ToString();

					// A distance requirement of 0 counts as already met, so the owning button is
					// switched to unlocked straight away.
					if (asset.distance == 0)
					{
						customiseButton.SetLockedState(LockState.Unlocked);
					}

					break;
				case UnlockCondition.Date:
					// only themes are date unlockable
					requirement.text = asset.GetDateRequirementString();
					break;
				case UnlockCondition.Special:
					requirement.text = "Special";
					break;
			}
		}
	}

	public void Select(bool selected)
	{
		// Passes the current new-unlock flag through. Selecting turns newHighlight off, though, so
		// a later Select(false) will not bring it back.
		SetButtonHighlight(selected, newHighlight.enabled);

		if (selected) menu.SetLastSelected(this);
	}
	
	public void Pressed()
	{
		customiseButton.ButtonSelected();
		Select(true);
	}
	
	public void SetButtonLocked(bool enabled)
	{
		// Here true means unlocked: the button becomes clickable and the unlocked container shows.
		uiButton.enabled = enabled;
		lockedContainer.SetActive(!enabled);
		unlockedContainer.SetActive(enabled);
		bg.color = enabled ? CustomisationManager.Instance.customisableBGUnlocked : CustomisationManager.Instance.customisableBGLocked;
	}
	
	public void SetButtonHighlight(bool selected, bool newlyUnlocked)
	{
		highlight.enabled = selected;
		newHighlight.enabled = !selected && newlyUnlocked;
		alertHighlight.gameObject.SetActive(newHighlight.enabled);
	}

	public void SetButtonHighlight(bool selected, bool newlyUnlocked, Color newlyUnlockedColour)
	{
		SetButtonHighlight(selected, newlyUnlocked);
		newHighlight.color = newlyUnlockedColour;
		alertHighlight.color = newlyUnlockedColour;
	}
}

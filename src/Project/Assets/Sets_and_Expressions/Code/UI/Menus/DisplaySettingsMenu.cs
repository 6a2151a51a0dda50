/*
 * Settings screen that shows up to eight supported resolutions on buttons and lets the player pick
 * one or toggle fullscreen. Init caches Screen.resolutions in reversed order, ScreenOpening fills
 * the button labels from that list and hides unused buttons, and SetResolution maps a button's
 * name back to an index into the same list, reloading level 0 when the choice differs from the
 * current resolution.
 */
using UnityEngine;
using System;

public class DisplaySettingsMenu : MenuBase
{
	[SerializeField]
	private UILabel[] resolutionButtonLabels;
	
	private Resolution[] resolutions;

	public static bool JustChangedResolution;
	
	public override void Init()
	{
		base.Init ();
		resolutions = Screen.resolutions;
		Array.Reverse(resolutions);
		if (resolutions.Length > 8)
			Array.Resize(ref resolutions, 8);
	}
	
	protected override void ScreenOpening()
	{
		base.ScreenOpening();
		JustChangedResolution = false;
		for (int i = 0; i < resolutionButtonLabels.Length; i++)
		{
			if (i < this.resolutions.Length)
			{
				this.resolutionButtonLabels[i].cachedTransform.parent.gameObject.SetActive(true);
				this.resolutionButtonLabels[i].text = this.resolutions[i].width + "x" + this.resolutions[i].height;
			}
			else
			{
				this.resolutionButtonLabels[i].cachedTransform.parent.gameObject.SetActive(false);
			}
		}
	}
	
	public void ToggleFullscreen()
	{
		Screen.fullScreen = !Screen.fullScreen;
	}
	
	public void SetResolution(GameObject button)
	{
		JustChangedResolution = true;
		// The last two characters of the button name are a one-based number, so a name ending "03"
		// selects resolutions[2].
		int i = int.Parse(button.name.Substring(button.name.Length - 2)) - 1;
		
		if (resolutions[i].width != Screen.currentResolution.width || resolutions[i].height != Screen.currentResolution.height)
		{
			Screen.SetResolution(this.resolutions[i].width, this.resolutions[i].height, Screen.fullScreen, resolutions[i].refreshRate);
			Application.LoadLevel(0);
		}
	}
	
	public void BackToSettings()
	{
		UIStateManager.SwitchScreen(UIMenus.Settings);
	}
}

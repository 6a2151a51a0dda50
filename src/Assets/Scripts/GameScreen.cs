/*
 * Game screen built on the menu lifecycle: opening starts its music track, the finished opening
 * triggers the death text fades, and a tutorial can be switched on for a moon.
 */
using UnityEngine;



public class GameScreen : MenuBase
{
	public FadeInOut deathText;
	public Tutorial tutorial;

	protected override void ScreenOpening ()
	{
		base.ScreenOpening ();

		// The current music is checked first so that reopening the screen does not restart the
		// track while it already plays.
		if (AudioController.GetCurrentMusic() == null || AudioController.GetCurrentMusic ().audioID != "GameTrack")
		{
			AudioController.PlayMusic ("GameTrack");
		}
	}

	protected override void ScreenOpened ()
	{
		base.ScreenOpened ();

		deathText.Fade (true);
		deathText.FadeAfter (false, 3f);
	}

	protected override void ScreenClosing ()
	{
		base.ScreenClosing ();
	}

	public void SetTutorial (bool enabled, GrappleMoon moon)
	{
		if (enabled)
		{
			tutorial.enabled = true;
			tutorial.BeginTutorial (moon);
		}
		else
		{
			tutorial.enabled = false;
		}
	}
}

/*
 * Single owner of every menu, indexed by UIMenus value, and cross-fader between them. SwitchScreen
 * marks the current menu Closing, stores the target and sets the timer to 2. Update counts the
 * timer down at fadeSpeed per second. Between 2 and 1 it fades the old menu out; at 1 it closes
 * that menu and opens the target. Between 1 and 0 it fades the target in; at 0 it marks the target
 * Open and clears the pending target. With fadeSpeed 2, each half takes 0.5 s.
 */
using System;
using UnityEngine;



public class UIStateManager : MonoSingleton<UIStateManager>
{
	#region Private  Variables

	[SerializeField]
	private MenuBase[] menuContainers;

	[SerializeField]
	private float fadeSpeed = 2f;
	private float transitionTimer = 0f;

	private UIMenus currentMenu;
	private UIMenus nextMenu;

	#endregion

	#region Properties

	public static bool Transitioning
	{
		get
		{
			return Instance.transitionTimer > 0f;
		}
	}

	public static UIMenus CurrentMenu
	{
		get
		{
			// While a switch is pending this reports the target, not the menu still fading out.
			if (Instance.nextMenu != UIMenus.None)
			{
				return Instance.nextMenu;
			}
			return Instance.currentMenu;
		}
	}

	#endregion

	#region Interface

	public static MenuBase GetMenu (UIMenus menu)
	{
		// None and anything at or above Count return null instead of indexing the array.
		if (menu <= UIMenus.None || menu >= UIMenus.Count)
		{
			return null;
		}

		return Instance.menuContainers[(int)menu];
	}

	protected override void Awake ()
	{
		base.Awake ();

		// Turn off all menus
		for (int i = 0; i < menuContainers.Length; i++)
		{
			menuContainers[i].SetScreenState (ScreenState.Closed);
		}

		currentMenu = UIMenus.None;
		nextMenu = UIMenus.None;

		// Initialise the first menu
		SwitchScreen (UIMenus.GameScreen);
	}

	private void Update ()
	{
		if (nextMenu != UIMenus.None)
		{
			if (transitionTimer > 1)
			{
				transitionTimer -= Time.deltaTime * fadeSpeed;

				MenuBase panel = GetPanel(currentMenu);
				
				if (panel != null)
				{
					// Timer 2 to 1 maps to alpha 1 to 0 for the outgoing menu.
					panel.SetPanelAlpha (transitionTimer - 1);
				}

				if (panel == null || transitionTimer <= 1f)
				{
					transitionTimer = 1f;
					if (panel != null)
					{
						panel.SetScreenState(ScreenState.Closed);
					}
					currentMenu = nextMenu;
					panel = GetPanel(currentMenu);
					if (panel != null)
					{
						panel.SetScreenState(ScreenState.Opening);
					}
				}
			}
			else if (transitionTimer > 0)
			{
				transitionTimer -= Time.deltaTime * fadeSpeed;

				MenuBase panel = GetPanel(currentMenu);
				if (panel != null)
				{
					// Timer 1 to 0 maps to alpha 0 to 1 for the incoming menu.
					panel.SetPanelAlpha (1 - transitionTimer);
				}

				if (panel == null || transitionTimer <= 0f)
				{
					transitionTimer = 0f;
					nextMenu = UIMenus.None;
					if (panel != null)
					{
						panel.SetScreenState(ScreenState.Open);
					}
				}
			}
		}
	}

	#endregion

	#region Helper Functions

	private MenuBase GetPanel (UIMenus state)
	{
		if (state <= UIMenus.None || state >= UIMenus.Count)
		{
			return null;
		}

		return menuContainers[(int)state];
	}
	
	public static void SwitchScreen (UIMenus newState)
	{
		// A request for the current or already pending menu is ignored, so repeated calls do not
		// restart the fade.
		if (Instance.currentMenu == newState || Instance.nextMenu == newState)
		{
			return;
		}
		
		MenuBase panel = Instance.GetPanel(Instance.currentMenu);
		
		// Close current menu
		if (panel != null)
		{
			panel.SetScreenState(ScreenState.Closing);
		}
		
		// Start fade out
		Instance.nextMenu = newState; 
		Instance.transitionTimer = 2f; 
	}

	#endregion
}

/*
 * Drives a UI panel through the Opening, Open, Closing and Closed states via SetScreenState. Each
 * step sets the panel's alpha and enabled flag and turns the parent UICamera's mouse and touch
 * input on or off. Each step ignores a repeated request. The first opening calls Init, and both
 * opening and closed reset the child tweens and buttons. The class also tracks a keyboard
 * navigation button index and plays UI sounds.
 */
using UnityEngine;

public class MenuBase : MonoBehaviour
{
	/// <summary>
	/// Set by Init, so that ScreenOpening calls Init only on the first open.
	/// </summary>
	private bool initialised = false;
	private UICamera uiCamera;

	/// <summary>
	/// Child tweens and buttons, inactive ones included, are fetched on first use and then cached,
	/// so children added later are not picked up.
	/// </summary>
	private UITweener[] tweens;
	private UIButton[] buttons;
	
	[HideInInspector]
	public bool navigableByKeyboard = true;
	/// <summary>
	/// A value of -1 means no button is selected by keyboard; any other value is an index into
	/// buttons.
	/// </summary>
	private int navigableIndex = -1;

	public ScreenState State { get; private set; }
	protected UIPanel panel { get; private set; }

	protected virtual void Awake ()
	{
		panel = GetComponent<UIPanel>();
	}

	#region Interface

	public virtual void Init ()
	{
		initialised = true;
	}

	public virtual void OnDestroy ()
	{}

	public virtual void Update ()
	{}

	#endregion

	#region Screen States

	protected virtual void ScreenOpening ()
	{
		// Opening a screen that is already open or opening does nothing, so its tweens are not
		// reset partway through.
		if (State == ScreenState.Open || State == ScreenState.Opening)
		{
			return;
		}

		if (!initialised)
		{
			Init ();
		}

		enabled = true;

		// Hide screen
		panel.alpha = 0f;
		// Alpha is zeroed before the GameObject is activated, so the panel is not drawn fully
		// opaque before its opening transition.
		panel.enabled = true;
		panel.gameObject.SetActive (true);
		
		State = ScreenState.Opening;

		ResetTweens ();
	}

	protected virtual void ScreenOpened ()
	{
		// Only Open is guarded, so this step can also be reached straight from Closed or Closing,
		// which skips Opening and its Init call.
		if (State == ScreenState.Open)
		{
			return;
		}

		// Show screen
		panel.alpha = 1f;
		panel.enabled = true;
		SetActive(true);

		State = ScreenState.Open;
	}

	protected virtual void ScreenClosing ()
	{
		if (State == ScreenState.Closed || State == ScreenState.Closing)
		{
			return;
		}

		// Stop input on all menus
		panel.alpha = 1f;
		panel.enabled = true;
		// Input is cut at the start of closing, while the panel stays fully visible for the
		// closing transition.
		SetActive(false);
		
		State = ScreenState.Closing;
	}

	protected virtual void ScreenClosed ()
	{
		if (State == ScreenState.Closed)
		{
			return;
		}

		// Tweens are reset while the panel is still active, so the next open starts them from the
		// beginning.
		ResetTweens ();

		// Hide
		panel.alpha = 0f;
		panel.enabled = false;
		panel.gameObject.SetActive (false);

		State = ScreenState.Closed;
	}
	
	public void SetScreenState (ScreenState newState)
	{
		// Any value not listed below does nothing.
		switch (newState)
		{
		case ScreenState.Opening:
			ScreenOpening ();
			break;
		case ScreenState.Open:
			ScreenOpened ();
			break;
		case ScreenState.Closing:
			ScreenClosing ();
			break;
		case ScreenState.Closed:
			ScreenClosed ();
			break;
		}
	}
	
	#endregion

	#region Input

	private void SetActive(bool active)
	{
		// The UICamera is looked up among the parents on first use and then cached; one must exist
		// for the lines below to work.
		if (uiCamera == null)
		{
			uiCamera = GetComponentInParent<UICamera>();
		}
		
		uiCamera.useMouse = active;
		uiCamera.useTouch = active;
	}

	public void SetPanelAlpha(float alpha)
	{
		panel.alpha = alpha;
	}

	#endregion

	#region Public interface

	public void SetInput(bool enabled)
	{
		SetActive(enabled);
	}

	public void DisableInput ()
	{
		SetInput (false);
	}

	#endregion

	#region Keyboard and controller navigation

	// True while a keyboard or controller is on one of the screen's buttons
	public bool IsNavigatingMenus ()
	{
		return navigableByKeyboard && navigableIndex >= 0;
	}

	// Puts the keyboard or controller on the screen's button at that index (-1: on none)
	public void SelectNavigableButton (int index)
	{
		// The previous button is unhovered before the index moves, so navigation hovers at most
		// one button.
		DeselectHoveredButton ();
		navigableIndex = index;
		SelectNavigableButton (true);
	}

	// Hovers, or stops hovering, the button the keyboard or controller is on
	public void SelectNavigableButton (bool hover)
	{
		if (buttons == null)
		{
			buttons = GetComponentsInChildren<UIButton>(true);
		}

		// Indices that are out of range, -1 included, send no message.
		if (navigableIndex >= 0 && navigableIndex < buttons.Length)
		{
			buttons[navigableIndex].SendMessage ("OnHover", hover);
		}
	}

	public void DeselectHoveredButton ()
	{
		// The old button must be unhovered before the index is cleared, or it would stay hovered.
		SelectNavigableButton (false);
		navigableIndex = -1;
	}

	#endregion

	#region Helper functions

	protected void ResetTweens ()
	{
		if (tweens == null)
		{
			tweens = GetComponentsInChildren<UITweener>(true);
		}

		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].ResetToBeginning ();
		}

		if (buttons == null)
		{
			buttons = GetComponentsInChildren<UIButton>(true);
		}
		
		for (int i = 0; i < buttons.Length; i++)
		{
			// Every button is returned to the Normal colour state, which clears the tints left
			// from the last visit.
			buttons[i].SetState (UIButtonColor.State.Normal, true);
		}
	}

	#endregion

	#region Sound

	public void PlayPositive ()
	{
		AudioController.Play ("ui button");
	}

	public void PlayNegative ()
	{
		AudioController.Play ("ui back");
	}

	public void PlayError ()
	{
		AudioController.Play ("ui error");
	}

	public void PlayWhoosh ()
	{
		AudioController.Play ("ui swoosh");
	}

	#endregion
}

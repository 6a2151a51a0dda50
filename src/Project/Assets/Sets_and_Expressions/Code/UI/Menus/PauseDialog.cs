/*
 * Pause dialog driven by keyboard and gamepad. While the dialog is active, Update maps Cancel,
 * Pause or Escape to Unpause, Confirm or Return to an OnClick message on the highlighted button,
 * and left or right input to moving the highlight. Unpause and ExitToMenu call into the
 * LevelManager and then hide the dialog.
 */
using UnityEngine;

public class PauseDialog : MonoBehaviour
{
	public UIWidget dialog;
	public LevelManager levelManager;
	
	public UIButton[] buttons;
	private int currentButton;
	
	private bool gamepadResting;

	public void ShowDialog()
	{
		// The highlight starts on the second button, so buttons needs at least two entries for
		// Confirm to work.
		this.currentButton = 1;
		dialog.gameObject.SetActive(true);
	}
	
	public void Unpause()
	{
		levelManager.UnPause();
		this.HideDialog();
	}
	
	public void ExitToMenu()
	{
		levelManager.EndGame();
		this.HideDialog();
	}
	
	public void HideDialog()
	{
		dialog.gameObject.SetActive(false);
	}
	
	private void Update()
	{
		if (dialog.gameObject.activeInHierarchy)
		{
			if (InputManager.IsAnyInState(InputState.Pressed, GameButtons.Cancel) || InputManager.IsAnyInState(InputState.Pressed, GameButtons.Pause) || Input.GetKeyDown(KeyCode.Escape))
				this.Unpause();
			else if (InputManager.IsAnyInState(InputState.Pressed, GameButtons.Confirm) || Input.GetKeyDown(KeyCode.Return))
				this.buttons[this.currentButton].SendMessage("OnClick");
				
			//Handle gamepad support
			else if (Mathf.Abs(Input.GetAxis("ControllerX")) < 0.25f)
				this.gamepadResting = true;
				
			// The stick must first return near the centre (below 0.25) before it can move the
			// highlight, so holding it steps only once.
			if (this.gamepadResting)
			{
				if (Input.GetAxis("ControllerX") < -0.75f || Input.GetKeyDown(KeyCode.LeftArrow))
				{
					this.NavigateButton(-1);
				}
				else if (Input.GetAxis("ControllerX") > 0.75f || Input.GetKeyDown(KeyCode.RightArrow))
				{
					this.NavigateButton(1);
				}
			}
		}
	}
	
	private void NavigateButton(int increment = 1)
	{
		// Clamping holds the highlight at the ends: moving left from 0 stays at 0.
		int lastButton = Mathf.Clamp(this.currentButton, 0, this.buttons.Length - 1);
		this.currentButton = Mathf.Clamp(this.currentButton + increment, 0, this.buttons.Length - 1);
		this.buttons[lastButton].SendMessage("OnHover", false);
		this.buttons[this.currentButton].SendMessage("OnHover", true);
		this.gamepadResting = false;
	}
}

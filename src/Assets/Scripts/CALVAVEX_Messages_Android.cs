using UnityEngine;

/// <summary>
/// Android side. It maps the shared alert events and the review events onto the base class C_
/// callbacks.
/// </summary>
public class CALVAVEX_Messages_Android : CALVAVEX_Messages 
{
	/// <summary>
	/// Message and dialogue use the same alert events, so this flag records which one was shown
	/// last.
	/// </summary>
	private bool isDialogue = false;
	private string dialoguePositiveButton;

	/**< DOCS----------------------------------------------------------------------------------------------------------< */

	protected override void L_Initialise()
	{
		EtceteraAndroid.setAlertDialogTheme(EtceteraAndroid.AlertTheme.Etcetera);
	}

	/// <summary>
	/// Runs once, from the base Init, so each handler is registered only once.
	/// </summary>
	protected override void L_SetUpCallbacks()
	{
		/* NOTE - Android Native doesn't have a close dialog/message callback in the same was as iOS, so register for loads of callbacks. */
		EtceteraAndroidManager.alertButtonClickedEvent			+= this.AndroidAlertConfirmed;
		EtceteraAndroidManager.alertCancelledEvent				+= this.AndroidAlertCancelled;
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent	+= this.AndroidReviewConfirmed;
		EtceteraAndroidManager.askForReviewRemindMeLaterEvent	+= this.AndroidReviewLater;
		EtceteraAndroidManager.askForReviewDontAskAgainEvent	+= this.AndroidReviewRejected;
	}

	protected override void L_ShowMessage(string title, string body, string closeButton)
	{
		// Must be set before showing, so the button event that follows goes to C_MessageClosed.
		isDialogue = false;
		EtceteraAndroid.showAlert(title, body, closeButton);
	}

	protected override void L_ShowDialogue(string title, string body, string positiveButton, string negativeButton)
	{
		isDialogue = true;
		// Stored so the clicked button's label can be compared later. Buttons are told apart by
		// label text only.
		dialoguePositiveButton = positiveButton;

		EtceteraAndroid.setAlertDialogTheme(EtceteraAndroid.AlertTheme.Etcetera);
		EtceteraAndroid.showAlert(title, body, positiveButton, negativeButton);
	}

	protected override bool L_ShowRateGameMessage(string title, string body) 
	{ 
		// Always reports the prompt as shown. The review answer comes back later through the three
		// askForReview events.
		EtceteraAndroid.askForReviewNow (title, body, false);
		return true;
	}

	protected override void L_ResetRateGame() 
	{ EtceteraAndroid.resetAskForReview(); }

	/**< CALLBACKS----------------------------------------------------------------------------------------------------------< */

	private void AndroidAlertConfirmed(string button)
	{
		/* User Pressed On Button */
		if(isDialogue) /* This is a dialogue, button is either the positive or negative button */
		{ if(button == dialoguePositiveButton) C_DialogueConfirmed(); else C_DialogueCancelled(); }
		else /* This is a message, only have the one possible response, which is close */
		{	C_MessageClosed(); }
	}

	/// <summary>
	/// A cancelled dialogue counts as the negative answer, and a cancelled message counts as
	/// closed.
	/// </summary>
	private void AndroidAlertCancelled()
	{ 
		if(isDialogue) C_DialogueCancelled(); else C_MessageClosed();
	}

	private void AndroidReviewConfirmed()
	{ C_RateGameResponse(RateResponse.Rated); }

	private void AndroidReviewLater()
	{ C_RateGameResponse(RateResponse.AskAgainLater); }

	private void AndroidReviewRejected()
	{ C_RateGameResponse(RateResponse.DontRate); }
}

// Stand-in for Prime31's Etcetera plug-in for Android (native alerts, review prompt, share
// intent, e-mail composer, saving to the gallery): nothing native opens. Each call is logged
// and recorded in EtceteraAndroid.asked; only a test answers an alert, with PressAlertButton.
using System;
using System.Collections.Generic;
using UnityEngine;

// Plain delegate fields rather than events, so that EtceteraAndroid can raise them.
public static class EtceteraAndroidManager
{
	public static Action<string> alertButtonClickedEvent;
	public static Action alertCancelledEvent;
	public static Action askForReviewWillOpenMarketEvent;
	public static Action askForReviewRemindMeLaterEvent;
	public static Action askForReviewDontAskAgainEvent;
}

public static class EtceteraAndroid
{
	public static class AlertTheme
	{
		public const int Etcetera = 0;
	}

	// What was asked, one line a call, e.g. "showAlert: Title | Body | OK | Cancel".
	public static readonly List<string> asked = new List<string>();

	private static void Ask(string call, params object[] args)
	{
		string line = args.Length == 0 ? call : call + ": " + string.Join(" | ", args);
		Debug.Log("EtceteraAndroid (stand-in): " + line);
		asked.Add(line);
	}

	// The stand-in's own hook (not part of the plug-in): the player presses the open alert's button.
	public static void PressAlertButton(string text)
	{
		Debug.Log("EtceteraAndroid (stand-in): alert button pressed: " + text);
		EtceteraAndroidManager.alertButtonClickedEvent?.Invoke(text);
	}

	public static void setAlertDialogTheme(int theme)
	{
		Ask("setAlertDialogTheme", theme);
	}

	public static void showAlert(string title, string message, string positiveButton)
	{
		Ask("showAlert", title, message, positiveButton);
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Ask("showAlert", title, message, positiveButton, negativeButton);
	}

	public static void askForReviewNow(string title, string message, bool amazonStore)
	{
		Ask("askForReviewNow", title, message, amazonStore);
	}

	public static void resetAskForReview()
	{
		Ask("resetAskForReview");
	}

	public static void shareWithNativeShareIntent(string text, string subject, string chooserText, string imagePath)
	{
		Ask("shareWithNativeShareIntent", text, subject, chooserText, imagePath);
	}

	public static void showEmailComposer(string to, string subject, string body, bool isHTML, string attachmentPath)
	{
		Ask("showEmailComposer", to, subject, body, isHTML, attachmentPath);
	}

	public static void saveImageToGallery(string imagePath, string title)
	{
		Ask("saveImageToGallery", imagePath, title);
	}
}

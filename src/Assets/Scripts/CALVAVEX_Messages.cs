using UnityEngine;
using LogLevels = LogLevel;
using System;

/// <summary>
/// Static front end for native messages, dialogues and the rate prompt. Every public call first
/// runs Init() and returns quietly if no platform component could be created.
/// </summary>
public class CALVAVEX_Messages : MonoBehaviour 
{
	/// <summary>
	/// Reported to the rate-game callback. It also decides the stored "already rated" flag in
	/// C_RateGameResponse.
	/// </summary>
	public enum RateResponse
	{
		Rated=0,
		AskAgainLater,
		DontRate
	}

	/// <summary>
	/// Created once by Init(). Later calls reuse it, so platform setup and callback registration
	/// run only once.
	/// </summary>
	protected static CALVAVEX_Messages 	Instance;		// Singleton instance of this class

	/*! Max number of times to request the user rate the game */
	public static 	int		maxRatingRequests			= 3;

	/// <summary>
	/// PlayerPrefs keys. The first holds 1 or 0 for "already rated"; the second counts rate prompts
	/// across sessions. Renaming either loses the stored values.
	/// </summary>
	private static	string	gameRatedStorage			= "CALVAVEX_Messages_Rated";
	private static	string	gameRateCountStorage		= "CALVAVEX_Messages_RateCount";

	/// <summary>
	/// Each slot holds the callback from the latest Show call. A new Show call replaces it; firing
	/// it does not clear it, so a later native close event calls it again.
	/// </summary>
	private Action 			onMessageClosed;
	private Action<bool> 	onDialogueClosed;
	private Action<RateResponse> onRateGameClosed;

	/**< DOCS------------------------------------------------------------------------------------------------------------< */

	/*! Initialises the class by creating the correct support for the platform the build is being compiled for. Any calls to the class will be
		ignored until this initialisation is run. Insure the fuctionality to the other classes are provided. */
	private static void Init()
	{			
		/* Only initialise once */
		if(Instance == null)
		{
			// Initialise must run before callbacks are set up. A null result means no wrapper:
			// Instance stays null and the next public call tries again.
			Instance = CALVAVEXWrappersCore.CreateComponentInstance<CALVAVEX_Messages_Android>();			

			/* No instance has been creted - Wrapper not supported on platform */
			if(Instance == null)
			{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.NonFatalError) Debug.Log("CALVAVEX Messages: Instantiation failed"); }
			/* Ready to go */
			else
			{
				/* Run any platform specific initialisation */
				Instance.L_Initialise();

				/* Set up local callbacks */
				Instance.L_SetUpCallbacks();
			}
		}
	}

	/*! Displays a native message with given title and message. Optional close button label */
	public static void ShowMessage(string title, string body, string closeButton="Close", Action messageClosed=null)
	{
		/* Check class has been initialised */
		if(Instance == null) Init();
		// With no instance the call does nothing, and messageClosed is never invoked.
		if(Instance == null) return;

		/* Set callbacks, it's a one call callback, not persistent I.e Unregister after use */
		Instance.onMessageClosed = messageClosed;

		Instance.L_ShowMessage(title, body, closeButton);
	}

	/*! Displays a native dialogue with given title and message. Optional positive and negative button labels */
	public static void ShowDialogue(string title, string body, string positiveButton="Yes", string negativeButton="No", Action<bool> dialogueClosed=null)
	{
		/* Check class has been initialised */
		if(Instance == null) Init();
		if(Instance == null) return;

		/* Set callbacks, it's a one call callback, not persistent I.e Unregister after use */
		Instance.onDialogueClosed = dialogueClosed;

		Instance.L_ShowDialogue(title, body, positiveButton, negativeButton);
	}

	/*! Prompts the user to rate the app, unless the game was already rated or the user was asked too often. Returns true if the prompt was shown */
	public static bool ShowRateGameMessage(string title, string body, bool ignoreMaxRequests=false, bool ignoreAlreadyRated=false, Action<RateResponse> ratingResponse=null)
	{
		/* Check class has been initialised */
		if(Instance == null) Init();
		// False here means nothing was shown and the request count was not touched.
		if(Instance == null) return false;

		/* Should we ask the user? Have they said they wont rate already? */
		if(!ignoreAlreadyRated && PlayerPrefs.GetInt(gameRatedStorage, 0) == 1)
		{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Messages: Rate Game - Game already rated\nSet <forceEvenIfRated> to allow more rating requests"); return false; }

		/* Have we asked too many times? Stops people getting annoyed at being asked to rate over and over */
		if(!ignoreMaxRequests && PlayerPrefs.GetInt(gameRateCountStorage, 0) >= maxRatingRequests)
		{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Messages: Rate Game - Greater than "+maxRatingRequests+" requests have been made\nSet <forceEvenIfRated> to allow more rating requests"); return false; }

		/* Overrun anything that current setting in the native code, if the code can ask the user, it will after this "force" */
		if(ignoreAlreadyRated) Instance.L_ResetRateGame();

		/* We're going to allow the user to see the message, incremement the rate count int */
		PlayerPrefs.SetInt(gameRateCountStorage, PlayerPrefs.GetInt(gameRateCountStorage, 0) + 1);

		/* Set the response callback for when the message closes, it's a one call callback, not persistent I.e Unregister after use */
		Instance.onRateGameClosed = ratingResponse;
		// The request count has already gone up, whatever this returns. With maxRatingRequests =
		// 3, a fourth call returns false before reaching here unless ignoreMaxRequests is set. The
		// base method returns false.
		return Instance.L_ShowRateGameMessage(title, body);
	}

	/*! Schedules a notification to show in delay hours & delay mins using the native phone notification controller (Android has so many different skins, that this notification clientside
		may not always work as expected, but is always an option) */
	public static void ShowLocalNotification(string title, string bodyText, int delaySeconds, string tickerText="", string returnString="", int returnInt=-1)
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.NonFatalError) Debug.Log("CALVAVEX Messages: Show Notification - Local notifications not implemented yet");
	}

	/*! Unschedules a notification to show in delay hours & delay mins using the native phone notification controller */
	public static void CancelNotification(string title)
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.NonFatalError) Debug.Log("CALVAVEX Messages: Cancel Notification - Local notifications not implemented yet");
	}

	/*! If we were boot from a notification, this method works out via which one */
	public static void WasAppStartedFromNotification(Action<string, int> callback)
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.NonFatalError) Debug.Log("CALVAVEX Messages: Opened From Notification - Local notifications not implemented yet");
	}

	/**< CALLBACKS----------------------------------------------------------------------------------------------------------< */

	/*! For a message callback from native to hit - I.e user press the close button */
	protected void C_MessageClosed()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Messages: Message Closed");

		/* Back End requirement. What to do when a message is cancelled */
		if(onMessageClosed != null) onMessageClosed();
	}

	/*! For a dialogue callback from native to hit - I.e user press the positive button */
	protected void C_DialogueConfirmed()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Messages: Dialogue Confirmed");

		/* Back End requirement. This is called when the user selects the positive response */
		if(onDialogueClosed != null) onDialogueClosed(true);
	}
	
	/*! For a dialogue callback from native to hit - I.e user press the negative button */
	protected void C_DialogueCancelled()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Messages: Dialogue Cancelled");

		/* Back End requirement. This is called when the user selects the negative response */
		if(onDialogueClosed != null) onDialogueClosed(false);
	}

	/*! Message received from native with user's intention is, by cancelling (DontRate) or closing (AskAgainLater) the dialog */
	protected void C_RateGameResponse(RateResponse response)
	{
		// Called by the platform subclass when the user answers the rate prompt.
		if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX Messages: Rate Game Response - "+Enum.GetName(typeof(RateResponse), response));

		// Only AskAgainLater stores 0. Rated and DontRate both store 1, so after either one later
		// prompts stop unless ignoreAlreadyRated is set.
		PlayerPrefs.SetInt(gameRatedStorage, response == RateResponse.AskAgainLater ? 0 : 1);
		if(onRateGameClosed != null) onRateGameClosed(response);
	}

	/**< ABSTRACTS----------------------------------------------------------------------------------------------------------< */

	protected virtual void L_Initialise(){}

	protected virtual void L_SetUpCallbacks(){}

	/// <summary>
	/// The base L_ methods only log and show nothing. The callbacks above therefore never fire
	/// unless a platform subclass overrides these.
	/// </summary>
	protected virtual void L_ShowMessage(string title, string body, string closeButton)
	{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX IAP: Show Message - No Plugin"); }

	protected virtual void L_ShowDialogue(string title, string body, string positiveButton, string negativeButton)
	{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX IAP: Show Dialogue - No Plugin"); }

	/// <summary>
	/// False tells ShowRateGameMessage's caller that no prompt appeared.
	/// </summary>
	protected virtual bool L_ShowRateGameMessage(string title, string body) 
	{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX IAP: Show Rate Game Message - No Plugin"); return false;}

	protected virtual void L_ResetRateGame()
	{ if(CALVAVEXWrappersCore.LogLevel >= LogLevels.Verbose) Debug.Log("CALVAVEX IAP: Reset Rate Game Message - No Plugin"); }
}

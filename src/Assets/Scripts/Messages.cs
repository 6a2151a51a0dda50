using System;
using UnityEngine;

// The game's native prompts, through CALVAVEX_Messages
public static class Messages
{
	// The callback gets "Remind" when the player asks to be asked again later, else the response's name
	public static void CreateRateMessage (string title, string body, string url, Action<string> callback)
	{
		CALVAVEX_Messages.ShowRateGameMessage(title, body, false, false, response =>
		{
			callback(response == CALVAVEX_Messages.RateResponse.AskAgainLater ? "Remind" : response.ToString());
		});
	}
}

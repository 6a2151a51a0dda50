/*
 * Multiplayer results screen. StoreScore must fill the static score array before the screen opens,
 * because ScreenOpening reads scores[i] for each moon. ScreenOpening then ranks every player with
 * a positive score, labels them and spreads their moons across the panel. Update raises each
 * ranked moon into place one after another and, once all have arrived, takes Confirm to return to
 * player selection.
 */
using UnityEngine;

public class EndMultiplayerMenu : MenuBase
{
	[SerializeField]
	private UI2DSprite[] moons;
	
	[SerializeField]
	private UILabel[] scoreLabels;
	
	[SerializeField]
	private UILabel[] distanceLabels;
	
	private float[] heights;
	
	private int[] ranks;
	
	private static int[] scores;
	
	private Vector3 temp;
	
	private float resultsTimer;
	
	public override void Init ()
	{
		base.Init ();
		heights = new float[InputManager.SupportedPlayers];
		for (int i = 0; i < heights.Length; i++)
			heights[i] = 400 - 400 * i;
		ranks = new int[InputManager.SupportedPlayers];
	}
	
	public static void StoreScore(int playerID, float distance)
	{
		if (scores == null)
			scores = new int[InputManager.SupportedPlayers];
		// The score is one tenth of the distance, floored, so 1234.5 gives 123.
		scores[playerID] = Mathf.FloorToInt(distance * 0.1f);	
	}
	
	protected override void ScreenOpening()
	{
		base.ScreenOpening ();
		if (AudioController.GetCurrentMusic() == null || AudioController.GetCurrentMusic().audioID != "OneMoreLine_Remix_slateMaster")
			AudioController.PlayMusic("OneMoreLine_Remix_slateMaster", 0.8f, 0.25f);
		AudioController.Stop("reverse");
		resultsTimer = -1000;
		for (int i = 0; i < moons.Length; i++)
		{
			SetMoonPosition(moons[i].cachedTransform, -2000);
			if (scores[i] <= 0)
				ranks[i] = -1;
			else
			{
				int r = 0;
				// The rank counts players with strictly higher scores, so ties share a rank:
				// scores 50, 80, 50 give ranks 1, 0, 1, labelled "2ND", "1ST", "2ND".
				for (int j = 0; j < scores.Length; j++)
				{
					if (j != i && scores[j] > scores[i])
					{
						r++;
					}
				}
				ranks[i] = r;
				Debug.Log("Player " + (i + 1) + ", Rank = " + (r + 1));
				switch(ranks[i] + 1)
				{
				case 1:
					scoreLabels[i].text = "1ST";
					break;
				case 2:
					scoreLabels[i].text = "2ND";
					break;
				case 3:
					scoreLabels[i].text = "3RD";
					break;
				case 4:
					scoreLabels[i].text = "4TH";
					break;
				}
				distanceLabels[i].text = scores[i].ToString();
			}
		}
		
		//Display only active players
		float min = -(panel.width - 150f) * 0.5f;
		// Slots divide the panel width minus 150 into Players + 1 parts; with two players, the
		// moons sit at one third and two thirds of that span.
		float width = (panel.width - 150f) / (LevelManager.Players + 1);
		int currentPlayer = 0;
		for (int i = 0; i < moons.Length; i++)
		{
			if (scores[i] > 0)
			{
				currentPlayer++;
				moons[i].cachedTransform.localPosition = new Vector3(min + width * currentPlayer, moons[i].cachedTransform.localPosition.y, moons[i].cachedTransform.localPosition.z);
				moons[i].sprite2D = CustomisationManager.GetCharacter(Settings.MultiplayerCharacters[i]).thumbnail;
				moons[i].width = (int)(moons[i].sprite2D.textureRect.width * 0.5f);
				moons[i].height = (int)(moons[i].sprite2D.textureRect.height * 0.5f);
			}
		}
		
		resultsTimer = -1;
	}
	
	public void BackToMain()
	{
		UIStateManager.SwitchScreen(UIMenus.MainMenu);
	}
	
	public void BackToPlayersScreen()
	{
		(UIStateManager.GetMenu(UIMenus.MainMenu) as MainMenu).StartMultiplayer();
	}
	
	private void SetMoonPosition(Transform moon, float height)
	{
		temp = moon.localPosition;
		temp.y = height;
		moon.localPosition = temp;
	}
	
	public override void Update()
	{
		base.Update();
		// The timer restarts at -1 on opening and gains 2 per second.
		resultsTimer += Time.deltaTime * 2;
		
		int i = 0;
		for (int j = 0; j < moons.Length; j++)
		{
			if (ranks[j] >= 0)
			{
				// The i-th ranked moon sits 3000 per remaining time unit below its target and
				// rises until resultsTimer reaches i.
				if (i > resultsTimer)
				{
					SetMoonPosition(moons[j].cachedTransform, heights[ranks[j]] - 3000 * (i - resultsTimer));
				}
				else
				{
					SetMoonPosition(moons[j].cachedTransform, heights[ranks[j]]);
				}
				i++;
			}
		}
		
		// Confirm is accepted only one time unit after the last moon has settled.
		if (resultsTimer >= i + 1)
		{
			if (!IsNavigatingMenus() && InputManager.IsAnyInState(InputState.Pressed, GameButtons.Confirm))
			{
				this.BackToPlayersScreen();
			}
		}
	}
}

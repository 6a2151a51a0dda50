/*
 * Runs the multiplayer lobby: a player joins by pressing Confirm, then holds Confirm to fill their
 * trail. Once every joined player's fill reaches 1, a countdown from 3 runs, and StartGame hands
 * the mode and joined-player flags to Settings and LevelManager before the main menu begins the
 * level. Init must run before ScreenOpening and Update because it sizes the per-player arrays.
 * Every per-player array, serialized or not, is indexed by the same player ID. Each frame, joined
 * players' moons rise into view and absent players' moons sink.
 */
using UnityEngine;

public class PlayersScreen : MenuBase
{
	/// <summary>
	/// Resting y for a joined player's moon; -1500 is the hidden y that ScreenOpening and Update
	/// use for absent players.
	/// </summary>
	private const float moonHeight = -400;
	
	[SerializeField]
	private Transform[] pressToPlayContainers;
	
	[SerializeField]
	private GameObject[] pressToPlayKeyboards;
	
	[SerializeField]
	private GameObject[] pressToPlayControllers;
	
	[SerializeField]
	private UILabel gameModeLabel;
	
	[SerializeField]
	private GameObject changeGameMode;
	
	[SerializeField]
	private GameObject swapHat;
	
	[SerializeField]
	private UI2DSprite[] trails;
	
	[SerializeField]
	private UI2DSprite[] trailFills;
	
	/// <summary>
	/// Per player, 0 to 1 is hold progress while Confirm is down; after the fill drains it keeps
	/// falling below 0 as an idle clock, and below -5 a keyboard player is dropped.
	/// </summary>
	private float[] heldTimers;
	
	[SerializeField]
	private UI2DSprite[] moons;
	
	private bool[] connectedPlayers;
	private bool[] canChangeHat;
	/// <summary>
	/// Kept equal to the number of true entries in connectedPlayers only because PlayerConnected
	/// and PlayerDisconnected return early on repeats.
	/// </summary>
	private int connectedCount;
	private GameMode gameMode;
	
	[SerializeField]
	private UILabel timerLabel;
	private float timer;
	private bool readyToPlay;
	
	[SerializeField]
	private GameObject gameControllerButtonDisplay;
	
	public override void Init()
	{
		base.Init();
		// The serialized arrays need at least SupportedPlayers entries, since Update indexes them
		// with every ID up to that count.
		this.connectedPlayers = new bool[InputManager.SupportedPlayers];
		this.heldTimers = new float[InputManager.SupportedPlayers];
		this.canChangeHat = new bool[InputManager.SupportedPlayers];
	}
	
	protected override void ScreenOpening()
	{
		base.ScreenOpening();
		
		UIMoon.Instance.Stop();
		
		gameMode = Settings.GameMode;
		bool showConsoleControls = false;
		
		for (int i = 0; i < this.connectedPlayers.Length; i++)
		{
			// Clears anyone still joined from a previous visit; players who are not joined return
			// early, so connectedCount stays consistent.
			this.PlayerDisconnected(i);
			this.CheckForController(i);
			if (!showConsoleControls && InputManager.IsControllerConnected(i))
			{
				showConsoleControls = true;
			}
		}
		
		gameControllerButtonDisplay.SetActive(showConsoleControls);
		
		SetGameMode();
		SetTimer(3, false);
		
		// Spreads the moons across the panel minus 150 units; e.g. width 950 with 4 players gives
		// min -400 and slots of 200, so moon 0 sits at x -330. The moons start hidden at -1500,
		// and each press-to-play prompt shares its moon's x.
		float min = -(panel.width - 150f) * 0.5f;
		float width = (panel.width - 150f) / InputManager.SupportedPlayers;
		for (int i = 0; i < moons.Length; i++)
		{
			moons[i].cachedTransform.localPosition = new Vector3(min + width * (i + 0.35f), -1500, moons[i].cachedTransform.localPosition.z);
			pressToPlayContainers[i].localPosition = new Vector3(moons[i].cachedTransform.localPosition.x, pressToPlayContainers[i].localPosition.y, pressToPlayContainers[i].localPosition.z);
		}
	}
	
	private void SetGameMode()
	{
		// A single-player mode left in Settings falls back to MPTimeLimit; modes with no matching
		// branch keep the previous label text.
		if (gameMode <= GameMode.SinglePlayer)
			gameMode = GameMode.MPTimeLimit;
		if (gameMode == GameMode.MPDistanceLimit)
			gameModeLabel.text = "FIRST TO 100";
		else if (gameMode == GameMode.MPTimeLimit)
			gameModeLabel.text = "TIME ATTACK";
		else if (gameMode == GameMode.MPSurvival)
			gameModeLabel.text = "SURVIVAL";
		else if (gameMode == GameMode.MPSurvivalDestruction)
			gameModeLabel.text = "DESTRUCTION";
		else if (gameMode == GameMode.MPAllIn)
			gameModeLabel.text = "CHAOS";
		else if (gameMode == GameMode.MPAllInDestruction)
			gameModeLabel.text = "APOCALYPSE";
	}
	
	public void NextGameMode()
	{
		// Steps through the enum values and wraps past MAX back to MPTimeLimit; PreviousGameMode
		// wraps the other way to MPAllInDestruction.
		gameMode++;
		if (gameMode >= GameMode.MAX)
			gameMode = GameMode.MPTimeLimit;
		SetGameMode();
	}
	
	public void PreviousGameMode()
	{
		gameMode--;
		if (gameMode <= GameMode.SinglePlayer)
			gameMode = GameMode.MPAllInDestruction;
		SetGameMode();
	}
	
	private void PlayerConnected(int playerID)
	{
		if (this.connectedPlayers[playerID])
			return;
			
		this.connectedPlayers[playerID] = true;
		connectedCount++;
		SetGameMode();
		this.trailFills[playerID].enabled = false;
		this.canChangeHat[playerID] = false;
		// Any join or leave cancels a running countdown and resets it to 3.
		this.readyToPlay = false;
		SetTimer(3, false);
		this.CheckForController(playerID);
	}
	
	private void PlayerDisconnected(int playerID)
	{
		if (!this.connectedPlayers[playerID])
			return;
			
		this.connectedPlayers[playerID] = false;
		connectedCount--;
		SetGameMode();
		this.trailFills[playerID].enabled = false;
		this.heldTimers[playerID] = 0;
		this.readyToPlay = false;
		SetTimer(3, false);
		this.CheckForController(playerID);
	}
	
	public void StartGame()
	{
		Settings.GameMode = gameMode;
		
		LevelManager.AnalyticsPlayMode = "multiplayer-start";
		CALVAVEX_Analytics.LogEvent("multiplayer-start", true);
		LevelManager.SetConnectedPlayers(this.connectedPlayers);
		(UIStateManager.GetMenu(UIMenus.MainMenu) as MainMenu).BeginLevel();
	}
	
	public void BackToMain()
	{
		UIStateManager.SwitchScreen(UIMenus.MainMenu);
	}
	
	private void SetTimer(float f, bool visible)
	{
		this.timer = f;
		// Shows the rounded value, so 2.6 seconds left reads as 3.
		this.timerLabel.text = Mathf.RoundToInt(this.timer).ToString();
		this.timerLabel.enabled = visible;
	}
	
	private void SetFillAmount(int playerID, float fill)
	{
		// The two sprites are complementary: a fill of 0.3 leaves 0.7 of the plain trail showing.
		this.trailFills[playerID].fillAmount = fill;
		this.trails[playerID].fillAmount = (1 - fill);
	}
	
	public override void Update()
	{
		base.Update();
		
		for (int i = 0; i < InputManager.SupportedPlayers; i++)
		{
			if (!this.connectedPlayers[i])
			{
				//Catch confirm input to trigger connection
				if (!IsNavigatingMenus() && InputManager.GetInputState(i, GameButtons.Confirm) == InputState.Pressed)
				{
					// PlayerConnected disables the fill and leaves canChangeHat false, so the
					// lines below restart the fill at once and releasing this same press cannot
					// change the hat.
					this.PlayerConnected(i);
					PlayPositive();
					this.trailFills[i].enabled = true;
					this.heldTimers[i] = 0;
					this.SetFillAmount(i, 0);
				}
				
				// Only controller players can leave the lobby with Cancel before joining.
				if (!IsNavigatingMenus() && InputManager.IsControllerConnected(i) && InputManager.GetInputState(i, GameButtons.Cancel) == InputState.Pressed)
				{
					this.BackToMain();
				}
			}
			else
			{
				//Change Hat
				
				if (InputManager.IsControllerConnected(i) && InputManager.GetInputState(i, GameButtons.AltX) == InputState.Pressed)
				{
					this.ChangeHat(i);
				}
				
				if (!IsNavigatingMenus())
				{
					if (InputManager.IsDown(i, GameButtons.Confirm))
					{
						//If button press is first registered
						if (!this.trailFills[i].enabled)
						{
							this.trailFills[i].enabled = true;
							this.heldTimers[i] = 0;
							this.SetFillAmount(i, 0);
							// Enabling canChangeHat here lets a later quick tap by a keyboard
							// player change the hat.
							canChangeHat[i] = true;
							CheckForController(i);
						}
						
						//Fill over 0.5s, up to 1
						if (this.heldTimers[i] < 1)
						{
							// Rises 2 per second, so it fills in 0.5 s; it can overshoot 1, such
							// as 0.98 + 0.04, which still counts as full below.
							this.heldTimers[i] += Time.deltaTime * 2;
							this.SetFillAmount(i, this.heldTimers[i]);
						}
					}
					else if (!InputManager.IsControllerConnected(i) && this.canChangeHat[i] && InputManager.GetInputState(i, GameButtons.Confirm) == InputState.Released && InputManager.GetHeldTime(i, GameButtons.Confirm) < 0.25f)
					{
						//If button press is released quickly, change hat
						this.ChangeHat(i);
					}
					else
					{
						//If button is released, drain the fill
						if (this.trailFills[i].enabled)
						{
							// Releasing cancels the countdown. The drain of 4 per second plus the
							// idle step below removes a full fill in about 0.2 s.
							SetTimer(3, false);
							this.heldTimers[i] -= Time.deltaTime * 4;
							if (this.heldTimers[i] > 0)
							{
								this.SetFillAmount(i, heldTimers[i]);
							}
							else
							{
								this.trailFills[i].enabled = false;
								this.heldTimers[i] = 0;
								this.SetFillAmount(i, 0);
							}
						}
						
						//Count down towards -5 seconds
						this.heldTimers[i] -= Time.deltaTime;
						
						//Remove the player from the lobby if they've been away for more than 5 seconds
						//NOTE: Do not time out if a controller is connected
						if (!IsNavigatingMenus() && 
							(InputManager.IsControllerConnected(i) ?
								InputManager.GetInputState(i, GameButtons.Cancel) == InputState.Pressed
							:
								this.heldTimers[i] < -5))
						{
							// Keyboard players are dropped after about 5 s idle; controller
							// players leave only by pressing Cancel.
							this.PlayerDisconnected(i);
						}
					}
				}
			}
			
			if (connectedPlayers[i])
			{
				if (moons[i].cachedTransform.localPosition.y <= moonHeight)
				{
					// Moves 100 units per frame rather than per second, so rising from -1500 to
					// -400 takes 11 frames; sinking moves at 50.
					moons[i].cachedTransform.localPosition = new Vector3(moons[i].cachedTransform.localPosition.x, Mathf.MoveTowards(moons[i].cachedTransform.localPosition.y, moonHeight, 100), 0);
				}
			}
			else
			{
				if (moons[i].cachedTransform.localPosition.y >= -1500)
				{
					moons[i].cachedTransform.localPosition = new Vector3(moons[i].cachedTransform.localPosition.x, Mathf.MoveTowards(moons[i].cachedTransform.localPosition.y, -1500, 50), 0);
				}
			}
		}
		
		// The G key or any player's AltY cycles the mode forward.
		if (Input.GetKeyDown(KeyCode.G) || InputManager.IsAnyInState(InputState.Pressed, GameButtons.AltY))
		{
			NextGameMode();
		}
		
		if (connectedCount > 0)
		{
			readyToPlay = true;
			for (int i = 0; i < InputManager.SupportedPlayers; i++)
			{
				// A single joined player whose fill is below 1 blocks the countdown.
				if (connectedPlayers[i] && trailFills[i].fillAmount < 1)
				{
					readyToPlay = false;
					break;
				}
			}
			
			if (readyToPlay)
			{
				SetTimer(this.timer - Time.deltaTime, true);
				// Reaching zero starts the game with the currently selected mode.
				if (timer <= 0)
				{
					StartGame();
				}
			}
		}
	}
	
	private void CheckForController(int playerID)
	{
		// Shows the controller prompt or the keyboard prompt for this slot, whichever matches the
		// current input.
		pressToPlayControllers[playerID].SetActive(InputManager.IsControllerConnected(playerID));
		pressToPlayKeyboards[playerID].SetActive(!InputManager.IsControllerConnected(playerID));
	}
	
	private void ChangeHat(int playerID)
	{
		// Advances to the next character, wrapping from MAX to Normal and skipping any locked
		// ones.
		Settings.MultiplayerCharacters[playerID]++;
		if (Settings.MultiplayerCharacters[playerID] >= Characters.MAX)
			Settings.MultiplayerCharacters[playerID] = Characters.Normal;
		while (CustomisationManager.GetLockState(Settings.MultiplayerCharacters[playerID]) == LockState.Locked)
		{
			Settings.MultiplayerCharacters[playerID]++;
			if (Settings.MultiplayerCharacters[playerID] >= Characters.MAX)
				Settings.MultiplayerCharacters[playerID] = Characters.Normal;
		}
		moons[playerID].sprite2D = CustomisationManager.GetCharacter(Settings.MultiplayerCharacters[playerID]).thumbnail;
		// The thumbnail is shown at half its texture size, e.g. a 256×256 rect gives a 128×128
		// moon.
		moons[playerID].width = (int)(moons[playerID].sprite2D.textureRect.width * 0.5f);
		moons[playerID].height = (int)(moons[playerID].sprite2D.textureRect.height * 0.5f);
	}
}

/*
 * Runs an endless upward level. Awake builds the moon, its grapple and its gravity ring from
 * prefabs. Init resets the camera, edges, pools and tracking state, and can park the moon below a
 * menu view. Update plays a zoom when a game starts, pauses the moon in menus, spawns planets
 * ahead of it, tracks distance, and kills it below the camera or past the side bounds. Once the
 * moon dies, Update waits in an end state for a press that calls ResetLevel, which first captures
 * a screenshot framed on the height where the camera lingered longest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelManager : MonoSingleton<LevelManager> {
	/// <summary>
	/// Planets keep spawning until the next spawn height is at least this far above the moon.
	/// </summary>
	private const float generationDistance = 50;
	/// <summary>
	/// Horizontal distance from centre past which the moon counts as out of the level.
	/// </summary>
	private const float LevelBounds = 12f;
	public static string LevelName = string.Empty;
	public static string AnalyticsPlayMode;
	public List<CelestialBody> CelestialBodies { get; protected set; }
	private bool runAtLeastOnce;
	private float startGameTransitionTimer;

	public GrappleMoon grapplemoonPrefab;
	public Grapple grapplePrefab;
	public GravityWell gravityRingPrefab;
	private GrappleMoon moon;
	public VerticalFollow vertCamera;
	public Camera bgCamera;
	public HighscoreBar bestDistance;
	public HighscoreBar lastDistance;
	public SpritePool celestialBodyPool;
	public SpritePool collectablePool;
	public Transform levelEdgeContainer;
	public SpritePool shardsPool;
	private Material shardMaterial;
	public float slowdownDuration = 1.5f;
	public bool startInMenu = true;
	private float spawnBounds;
	private float nextPlanetHeight;
	private bool moonOutside;

	private bool endGame;

	private Color screenBGColor;

	public Color deathBGColor;
	private float deathFlashTimer;
	public ScreenShake screenShake;
	public static bool TutorialMode;
	public static int Players { get; private set; }

	protected override void Awake() {
		base.Awake();
		Colors.InitColors();
		Application.targetFrameRate = 60;
		DeviceInfo.InitData();
		SA_Singleton<ImmersiveMode>.instance.EnableImmersiveMode();

		moon = Instantiate(grapplemoonPrefab) as GrappleMoon;
		moon.grapple = Instantiate(grapplePrefab) as Grapple;
		var ring = Instantiate(gravityRingPrefab) as GravityWell;
		moon.grapple.parent = moon.transform;

		moon.orbitCircle = ring;

		CelestialBodies = new List<CelestialBody>();
		// Tutorial mode stays on until the saved "tutorial" value is nonzero.
		TutorialMode = PlayerPrefs.GetInt("tutorial", 0) == 0;
		// Saved so the death flash and the screenshot can restore the normal background.
		screenBGColor = vertCamera.camera.backgroundColor;
	}

	private void Start() {
		Init();
	}

	private void Init() {
		LevelName = Application.loadedLevelName;
		endGame = false;
		hashTag.enabled = false;
		spawnBounds = 9;
		// First planet spawns at height 75, so with the moon at 0 generation starts once the moon
		// passes 25.
		nextPlanetHeight = 75;
		CelestialBody.RotationScale = 1f;
		bestDistance.Init(ScoreManager.DistanceHighscore);
		moon.transform.position = Vector3.zero;
		moon.grapple.transform.position = Vector3.zero;
		moon.Init();
		vertCamera.Reset(0, 13f * DeviceInfo.ScreenRatio);
		bgCamera.orthographicSize = 13f * DeviceInfo.ScreenRatio;

		// A bestEventHeight of -1 means no lingering was recorded, and CaptureBestEvent then falls
		// back to a height near lastHeight.
		lastHeight = -1f;
		bestEventHeight = -1;
		bestEventTime = 0f;

		LevelEdge.SetBlocked(true);
		LevelEdge.SetEdgeCollider(true, true);
		LevelEdge.SetEdgeCollider(false, true);

		ClearData();

		// The moon sits exactly at -10, which Update's ">= -10" check keeps paused while a menu
		// shows.
		if (startInMenu) {
			vertCamera.Reset(15, 13f * DeviceInfo.ScreenRatio * 0.75f);
			moon.transform.position = Vector3.up * -10;
			moon.grapple.transform.position = moon.transform.position;

			if (runAtLeastOnce)
				UIStateManager.SwitchScreen(UIMenus.EndLevelScreen);
			else
				UIStateManager.SwitchScreen(UIMenus.MainMenu);
		}

		startGameTransitionTimer = 0f;
	}

	public void SetTutorial(bool on) {
		TutorialMode = on;

		(UIStateManager.GetMenu(UIMenus.GameScreen) as GameScreen).SetTutorial(TutorialMode, moon);
	}

	private void ClearData() {
		celestialBodyPool.ReturnAllToPool();
		CelestialBodies.Clear();
		collectablePool.ReturnAllToPool();
		shardsPool.ReturnAllToPool();
	}
	
	/// <summary>
	/// Capture runs before Init moves the camera and empties the pools, and the end menu reads
	/// Distance before RecordScores stores it.
	/// </summary>
	public static void ResetLevel() {
		Instance.CaptureBestEvent();
		EndLevelMenu.SetDistance(ScoreManager.Distance);

		ScoreManager.RecordScores();

		Instance.Init();
	}

	/// <summary>
	/// Counts true entries; for example {true, false, true} gives 2.
	/// </summary>
	public static void SetConnectedPlayers(bool[] connectedPlayers) {
		Players = 0;
		foreach (bool connected in connectedPlayers) {
			if (connected)
				Players++;
		}
	}

	public void UnPause() {
		moon.Pause(false);
	}

	public void EndGame() {
		ResetLevel();
		UIStateManager.SwitchScreen(UIMenus.MainMenu);
	}

	public static void StartLevel() {
		// Starts a half-second zoom in Update; input is blocked for the same span.
		Instance.startGameTransitionTimer = 0.5f;
		InputManager.CancelInput(0.5f);
		Instance.moon.Pause(false);
		ScoreManager.Reset();
		UIStateManager.SwitchScreen(UIMenus.GameScreen);
	}

	private void Update() {
		// While the zoom runs the rest of Update is skipped. Lerp uses t = timer * 2: at 0.5 s
		// left, size is 5 and offset 3; at 0.25 s left they are halfway; at the end they snap to
		// 13 * ratio and 7.5.
		if (startGameTransitionTimer > 0) {
			startGameTransitionTimer -= Time.deltaTime;

			if (startGameTransitionTimer <= 0) {
				vertCamera.SetOrthoSize(13f * DeviceInfo.ScreenRatio);
				vertCamera.cameraOffset.y = 7.5f;
			}
			else {
				vertCamera.SetOrthoSize(Mathf.Lerp(13f * DeviceInfo.ScreenRatio, 5f, startGameTransitionTimer * 2f));
				vertCamera.cameraOffset.y = Mathf.Lerp(7.5f, 3, startGameTransitionTimer * 2f);
			}

			
			return;
		}

		// Outside the game screen the moon is paused at or above -10 and unpaused below it.
		if(UIStateManager.CurrentMenu != UIMenus.GameScreen) {
			if(moon.transform.position.y >= -10) {
				if(moon.Paused == false)
					moon.Pause(true);
			}
			else if(moon.Paused) {
				moon.Pause(false);
			}
		}
		if (endGame) {
			// In the end state only a press after the camera's end timer passes 0.1 restarts;
			// nothing else in Update runs.
			if ((vertCamera.endGameTimer > 0.1f) && InputManager.GetInputState() == InputState.Pressed) {
				ResetLevel();
			}
			return;
		}

		CheckForScreenCapture();

		LevelGenerationUpdate();

		if (moon.Dying == false) {
			vertCamera.SetHeight(moon.transform.position.y, moon.transform.position.x);
			ScoreManager.SetDistance(moon.transform.position.y);

			// Falling more than 12 below the camera height kills the moon.
			if (moon.transform.position.y < vertCamera.height - 12f) {
				AchievementManager.UnlockAchievement(Achievements.LockTheDoor);
				moon.Kill(new Vector3(moon.transform.position.x, 20f, 0f));
			}

			// Past ±12 with edges blocking, the moon dies; beyond ±13 the collider on that side is
			// switched off first, while between 12 and 13 the colliders stay.
			if (moon.transform.position.x > LevelBounds || moon.transform.position.x < -LevelBounds) {
				if (LevelEdge.IsBlocking()) {
					if (moon.transform.position.x > 13f)
						LevelEdge.SetEdgeCollider(false, false);
					else if (moon.transform.position.x < -13f)
						LevelEdge.SetEdgeCollider(true, false);

					moon.Kill(moon.velocity);
				}
				else if (moonOutside == false) {
					moonOutside = true;
				}
			}
			else if (moonOutside == true) {
				moonOutside = false;
			}
		}

		// Death bookkeeping runs once per run because endGame is set here and checked first; a
		// press while dying skips the rest of the death.
		if (moon.Dead || (moon.Dying && (InputManager.GetInputState() == InputState.Pressed))) {
			if (!endGame) {
				Settings.TotalDeaths++;
				Settings.SaveData();
				vertCamera.SetEndGame();
				endGame = true;
				AudioController.Play("reverse");
			}
		}

		// Escape is ignored during screen transitions: it kills a live moon in play, quits from
		// the main menu and returns to the main menu from settings or the end screen.
		if (Input.GetKeyDown(KeyCode.Escape) && UIStateManager.Transitioning == false) {
			if (UIStateManager.CurrentMenu == UIMenus.GameScreen){ 
				if(!moon.Dead && !moon.Dying)
					moon.Kill(Vector3.zero);
			}
			else if (UIStateManager.CurrentMenu == UIMenus.MainMenu) {
                Application.Quit();
			}
			else if (UIStateManager.CurrentMenu == UIMenus.Settings || UIStateManager.CurrentMenu == UIMenus.EndLevelScreen) {
				UIStateManager.SwitchScreen(UIMenus.MainMenu);
			}
		}
	}
	private void FixedUpdate() {
		// Keeps the level edges at the camera's height every physics step.
		levelEdgeContainer.transform.position = Vector3.up * vertCamera.transform.position.y;
	}

	public void MoonDied(Vector3 pos, Vector3 velocity, Color color) {
		bestDistance.SetNewHeight(ScoreManager.Distance, false);
		lastDistance.SetNewHeight(ScoreManager.Distance, true);

		StartCoroutine(SpawnDeathShards(pos, velocity, color));

		LevelEdge.SetEndLevel();
		runAtLeastOnce = true;

		// Stop height is the trail bottom plus one full view height, twice the orthographic size.
		vertCamera.endStopHeight = moon.GetTrailBottom() + (vertCamera.camera.orthographicSize * 2);
		StartCoroutine(FadeVolumeAndPitch(slowdownDuration, 0.125f, AudioController.GetCurrentMusic().Source));
		AudioController.Play("crash");
		StartCoroutine(DeathColorBackground());
	}

	/// <summary>
	/// Lerp goes from final to initial by the fraction of time left, so volume and pitch start
	/// unchanged and end at final; the last step can overshoot below zero, but Lerp clamps t there
	/// and the final value is reached.
	/// </summary>
	private IEnumerator FadeVolumeAndPitch(float duration, float final, AudioSource source) {
		float durationTotal = duration;
		float initVolume = source.volume;
		float initPitch = source.pitch;

		while (duration > 0) {
			duration -= Time.deltaTime;
			source.volume = Mathf.Lerp(final, initVolume, duration / durationTotal);
			source.pitch = Mathf.Lerp(final, initPitch, duration / durationTotal);
			yield return 0;
		}
	}

	/// <summary>
	/// Flash lerps with t = timer * 4: at 0.25 s left it is the full death color, at 0.125 s
	/// halfway, then the saved color is restored.
	/// </summary>
	private IEnumerator DeathColorBackground() {
		deathFlashTimer = 0.25f;
		screenShake.StartShaking(2f, 0.25f);

		do {
			yield return 2;
			deathFlashTimer -= Time.deltaTime;

			if (deathFlashTimer < 0) {
				vertCamera.camera.backgroundColor = screenBGColor;
			}
			else {
				vertCamera.camera.backgroundColor = Color.Lerp(screenBGColor, deathBGColor, deathFlashTimer*4f);
			}
		} while (deathFlashTimer >= 0);
	}

	private float lastHeight;
	private float screenCapTimer;
	private float bestEventTime;
	private float bestEventHeight;
	/// <summary>
	/// Records the longest stretch the camera stayed within 2 units above lastHeight; for example
	/// hovering near 40 for 3 s stores height 40 and time 3. Rising more than 2 units moves the
	/// reference and restarts the timer.
	/// </summary>
	private void CheckForScreenCapture() {
		if (vertCamera.height <= lastHeight + 2f) {
			screenCapTimer += Time.deltaTime;

			if (screenCapTimer > 2f) {
				if (screenCapTimer > bestEventTime) {
					bestEventHeight = lastHeight;
					bestEventTime = screenCapTimer;
				}
			}
		}
		else {
			lastHeight = vertCamera.height;
			screenCapTimer = 0f;
		}
	}

	private void CaptureBestEvent() {
		Debug.Log("Screenshot");
		if (bestEventHeight == -1) {
			// With no recorded stretch, frames 5 units below the last reference height.
			bestEventHeight = lastHeight - 5f;
		}
		var lastPos = vertCamera.transform.position;
		PrepForCapture();

		// The game camera and then the first UI camera render into one texture, which is read back
		// and then detached and destroyed.
		RenderTexture renderTex = new RenderTexture(Screen.width, Screen.height, 8);
		vertCamera.camera.targetTexture = renderTex;
		vertCamera.camera.Render();

		UICamera.list[0].camera.targetTexture = renderTex;
		UICamera.list[0].camera.Render();

		// Created once at the first capture's screen size and reused for later captures.
		if (capturedImage == null) {
			capturedImage = new Texture2D(renderTex.width, renderTex.height, TextureFormat.RGB24, false);
			capturedImage.name = "Screenshot";
		}

		RenderTexture.active = renderTex;
		capturedImage.ReadPixels(new Rect(0, 0, renderTex.width, renderTex.height), 0, 0);
		capturedImage.Apply();
		RenderTexture.active = null;
		vertCamera.camera.targetTexture = null;
		UICamera.list[0].camera.targetTexture = null;
		Destroy(renderTex);
		RestoreAfterCapture(lastPos);
	}

	private Vector3 bgLocalPos;
	public SpriteRenderer hashTag;

	private void PrepForCapture() {
		// Centres the event height half the view size above the camera centre; the extra 10 of
		// size is undone by RestoreAfterCapture, so the two must stay paired.
		vertCamera.transform.position = new Vector3(0f, bestEventHeight - (vertCamera.camera.orthographicSize * .5f), vertCamera.transform.position.z);
		levelEdgeContainer.transform.position = Vector3.up * vertCamera.transform.position.y;

		vertCamera.camera.orthographicSize += 10;
		bestDistance.gameObject.SetActive(false);
		lastDistance.gameObject.SetActive(false);
		vertCamera.camera.backgroundColor = screenBGColor;
		vertCamera.camera.clearFlags = CameraClearFlags.Depth;

		// Local position is saved because the background camera is moved in world space for the
		// shot.
		bgLocalPos = bgCamera.transform.localPosition;
		bgCamera.transform.position = vertCamera.transform.position;
		hashTag.enabled = true;
	}

	private void RestoreAfterCapture(Vector3 lastPos) {
		vertCamera.transform.position = lastPos;
		levelEdgeContainer.transform.position = Vector3.up * vertCamera.transform.position.y;

		vertCamera.camera.orthographicSize -= 10;
		bestDistance.gameObject.SetActive(true);
		lastDistance.gameObject.SetActive(true);
		vertCamera.camera.clearFlags = CameraClearFlags.Skybox;
		bgCamera.transform.localPosition = bgLocalPos;
		hashTag.enabled = false;
	}

	private Texture2D capturedImage;
	public static Texture2D GetLastScreenshot() {
		return Instance.capturedImage;
	}

	private void LevelGenerationUpdate() {
		// A loop, so a large jump spawns several planets in one frame.
		while (moon.transform.position.y + generationDistance > nextPlanetHeight) {
			GenerateRandomPlanet();
		}
	}

	private void GenerateRandomPlanet() {
		var body = celestialBodyPool.GetFromPool(new Vector3(Random.Range(-spawnBounds, spawnBounds), nextPlanetHeight, 0), this.transform) as CelestialBody;
		CelestialBodies.Add(body);

		// Upper size bound is min(1 + truncated height / 500, 3): height 500 gives 2, height 1000
		// reaches the cap of 3.
		if (Settings.PlanetsGrow)
			body.SetSize(Random.Range(0.5f, Mathf.Min((1f + (int)nextPlanetHeight / 500f), 3)));
		else
			body.SetSize(1);

		body.renderer.color = Colors.GetNext();

		// First planet is forced to x 5 and size 1; planets two to five within 2.5 of centre are
		// pushed 2 to 5 units outward.
		if (CelestialBodies.Count == 1) {
			body.transform.position = new Vector3(5, body.transform.position.y, 0);
			body.SetSize(1);
		}
		else if (CelestialBodies.Count < 6) {
			if (Mathf.Abs(body.transform.position.x) < 2.5f)
				body.transform.position += Vector3.right * (Random.Range(2f, 5f) * Mathf.Sign(body.transform.position.x));
		}
		else if (moon.timeSinceGrappled > 3f) {
			moon.timeSinceGrappled = 0f;
			float travelTime = (body.transform.position.y - moon.transform.position.y) / moon.velocity.y;

			body.transform.position = new Vector3(Mathf.Clamp(moon.transform.position.x + moon.velocity.x * travelTime, -spawnBounds, spawnBounds), body.transform.position.y, 0f);
		}

		// Gap is the larger of 5 + 3 * size and a random 10–20 minus the whole-number quotient of
		// height / 500; at size 1 and height 1000 that is 8 to 18.
		nextPlanetHeight += Mathf.Max((5f + body.Size * 3f), Random.Range(10f, 20f) - (int)nextPlanetHeight / 500);
	}
	
	private IEnumerator SpawnDeathShards(Vector3 pos, Vector3 velocity, Color color) {
		// Starts two physics steps back along the velocity.
		pos -= velocity * Time.fixedDeltaTime * 2;
		for (var i = 0; i < 75; ++i) {
			var s = shardsPool.GetFromPool(pos, transform) as MoonShard;
			s.Init(velocity, 0.125f);
			// The first shard's material is captured once, recolored each death and shared by
			// every shard.
			if (i == 0) {
				if (shardMaterial == null)
					shardMaterial = s.renderer.material;
				shardMaterial.color = color;
			}
			s.renderer.sharedMaterial = shardMaterial;
			// Yields at shards 0, 25 and 50, spreading the 75 spawns over frames.
			if (i % 25 == 0) {
				yield return 0;
			}
		}
	}
}

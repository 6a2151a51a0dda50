/*
 * Runs one player's track: its GrappleMoon, camera, level edge, and pooled planets and death
 * shards. Awake builds and wires the moon. Init clears pools and counters, and StartLevel places
 * the moon and unpauses. In all-on-one mode the moon is placed on the host track given by
 * LevelManager.allOnOneTrackIndex and uses that track's planet list. Each frame, Update generates
 * planets ahead, returns planets far behind to their pools, and kills moons that leave the play
 * area. It also counts down multiplayer respawns, while LateUpdate moves the camera. MoonDied
 * plays the death effects and then either schedules a respawn or reports the death to
 * LevelManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// The Track class manages all planet generation and cleanup
// as well as UI screen switching for individual levels/tracks.
public class Track : MonoBehaviour
{
	/// <summary>
	/// Half-width of the playable x range; a moon past ±12 counts as outside.
	/// </summary>
	public const float LevelBounds = 12;
	/// <summary>
	/// Planets more than this far below the reference height are returned to their pools. The same
	/// distance is used for the death trail offset and the end-of-game trackback.
	/// </summary>
	public const float trackBackDistance = 500;

	private const float defaultCameraSize = 25;
	private const float respawnTime = 2;
	/// <summary>
	/// A respawn point sits this far below the death point, and Init uses the same value for the
	/// first planet height.
	/// </summary>
	private const float deathTrackBack = 75;
	/// <summary>
	/// Planets keep being generated until the next planet height is at least this far above the
	/// moon, or above the shared top in all-on-one mode.
	/// </summary>
	private const float generationDistance = 50;

	/// <summary>
	/// While dead, this counts down to respawn. While alive and positive, it counts down respawn
	/// invincibility.
	/// </summary>
	private float respawnTimer = 0;

	public VerticalFollow vertCamera;
	public LevelEdge levelEdge;

	public HighscoreBar bestDistance;
	public HighscoreBar lastDistance;

	public ScrollUVFromTarget bg;
	public SpriteRenderer deathFlash;

	int totalGeneratedPanets = 0;
	/// <summary>
	/// Planets are appended with ever-increasing heights, so the list stays in ascending y order;
	/// the despawn loop relies on this.
	/// </summary>
	List<CelestialBody> celestialBodies = new List<CelestialBody>();
	public SpritePool celestialBodyPool;
	public SpritePool collectablePool;
	/// <summary>
	/// Init sets this to 1. A special planet replaces a regular one each time nextPlanetHeight
	/// passes specialPlanetCount × 1000, giving one per 1000 units.
	/// </summary>
	int specialPlanetCount = 0;
	public SpritePool specialPlanetPool;
	public Transform levelEdgeContainer;
	public SpritePool shardsPool;

	Material shardMaterial;

	Vector3 deathPoint = Vector3.zero;
	Vector3 respawnPoint = Vector3.zero;

	float spawnBounds = 0;

	float nextPlanetHeight;

	bool paused = false;

	bool moonOutside = false;

	public Color deathBGColor;
	float deathFlashTimer = 0;

	public ScreenShake screenShake;

	[HideInInspector]
	public TrackScoreManager scoreManager;

	/// <summary>
	/// Incremented by each StartLevel in all-on-one mode, so every moon gets its own horizontal
	/// start slot.
	/// </summary>
	public static int allInOnePlayerIndex;
	/// <summary>
	/// ResetLevel sets this to -500. In all-on-one mode, LateUpdate kills any moon below this
	/// height.
	/// </summary>
	public static float allInOneDeathHeight;

	public int PlayerID
	{
		get
		{
			return moon.playerID;
		}
	}
	public bool IsPlayerConnected { get; set; }
	public static float multiplayerCameraSize { get; private set; }

	public GrappleMoon moon { get; protected set; }

	public bool MoonDead
	{
		get
		{
			return moon.Dying || moon.Dead;
		}
	}
	// Returns true if the moon is alive or waiting to respawn.
	public bool AliveOrRespawning
	{
		get
		{
			return !MoonDead || respawnTimer > 0;
		}
	}

	void Awake()
	{
		levelEdge.Init();

		celestialBodies = new List<CelestialBody>();

		deathFlash.enabled = false;

		// The moon is created first because the grapple, the orbit ring and the camera setup below
		// all attach to it.
		moon = Instantiate(LevelManager.Instance.grapplemoonPrefab) as GrappleMoon;
		moon.transform.parent = transform;

		GravityWell indicator = Instantiate(LevelManager.Instance.gravityRingPrefab) as GravityWell;
		// The ring indicator starts parked 1000 units below the origin.
		indicator.transform.localPosition = Vector3.down * 1000;

		moon.grapple = Instantiate(LevelManager.Instance.grapplePrefab) as Grapple;
		moon.grapple.parent = moon.transform;
		moon.orbitCircle = indicator;
		// Passed by reference, so planets generated later are visible to the moon.
		moon.celestialBodies = this.celestialBodies;
		moon.trackEdge = this.levelEdge;
		moon.track = this;

		vertCamera.Init();
		bg.target = vertCamera.transform;

		ResetLevel();
	}

	public void SetPlayerID(int ID)
	{
		moon.SetPlayerID(ID);
		
		// The negative ID gives player 0 the highest depth, so its camera renders last.
		vertCamera.camera.depth = -ID;

		bestDistance.SetColor(LevelManager.GetMultiplayerColor(ID));
	}

	public void Init()
	{
		spawnBounds = 9;
		nextPlanetHeight = deathTrackBack;

		bestDistance.Init(SinglePlayerStatsManager.DistanceHighscore);

		moon.Init();

		ResetLevel();
		// ResetLevel runs before the pools are emptied; then the special-planet and planet
		// counters restart.
		ClearData();
		specialPlanetCount = 1;
		totalGeneratedPanets = 0;
	}

	public void Pause(bool pause)
	{
		paused = pause;

		// A dead moon is left alone; only the track's own pause flag changes.
		if (!moon.Dead)
		{
			moon.Pause(pause);
		}
	}

	public void ClearData()
	{
		celestialBodyPool.ReturnAllToPool();
		celestialBodies.Clear();
		specialPlanetPool.ReturnAllToPool();
		collectablePool.ReturnAllToPool();
		shardsPool.ReturnAllToPool();
	}

	public static void SetGameCamSize(int players)
	{
		// For example, 4 players give 25 + 4 × 2 = 33.
		multiplayerCameraSize = defaultCameraSize + players * 2;
	}

	// Gets the current game camera size for landscape devices.
	float GetGameCamSize()
	{
		// Landscape uses 25, or the multiplayer size when there is more than one player. Portrait
		// scales 13 by the screen ratio.
		return DeviceInfo.IsLandscapeDisplay ? (LevelManager.Players > 1 ? multiplayerCameraSize : defaultCameraSize) : 13 * DeviceInfo.ScreenRatio;
	}

	// Resets the level when the player dies.
	public void ResetLevel()
	{
		moon.transform.parent = transform;
		moon.transform.localPosition = Vector3.up * (DeviceInfo.IsLandscapeDisplay ? -15 : -10);

		moon.grapple.transform.position = moon.transform.position;

		moon.ResetTrail();
		moon.EndRespawnInvincibility();
		moon.ResetTrailTime();
		moon.ResetTrail();
		vertCamera.Reset(DeviceInfo.IsLandscapeDisplay ? 5 : 15, DeviceInfo.IsLandscapeDisplay ? 5 : 10);

		levelEdge.SetBlocked(true);
		levelEdge.SetEdgeCollider(true, true);

		respawnTimer = 0;
		// Puts the shared death line well below the start, so no moon is killed before a new value
		// is set.
		allInOneDeathHeight = -500;
	}

	// Starts the current track.
	public void StartLevel()
	{
		moon.Start();

		InputManager.CancelInput(0.5f);
		UIStateManager.SwitchScreen(UIMenus.GameScreen);

		TrailManager.trailLength = Settings.ShortTrailMode ? 10 : 1000;

		levelEdge.SetColors(PlayerID);

		moon.transform.parent = LevelManager.allOnOneTrack ? LevelManager.GetTrack(LevelManager.allOnOneTrackIndex).transform : transform;
		// Slot spacing is LevelBounds / (Players + 2). With 2 players the spacing is 3, so index 0
		// starts at -1.5 and index 1 at 1.5; the index advances below.
		moon.transform.localPosition = new Vector3(
			LevelManager.allOnOneTrack ? LevelBounds / (LevelManager.Players + 2) * (allInOnePlayerIndex + 0.5f - LevelManager.Players * 0.5f) : 0,
			DeviceInfo.IsLandscapeDisplay ? -15 : -10,
			0);
		moon.celestialBodies = LevelManager.allOnOneTrack ? LevelManager.GetTrack(LevelManager.allOnOneTrackIndex).celestialBodies : celestialBodies;
		// In all-on-one mode only the host track's camera stays active.
		vertCamera.gameObject.SetActive(!LevelManager.allOnOneTrack || PlayerID == LevelManager.allOnOneTrackIndex);

		bestDistance.transform.parent = LevelManager.allOnOneTrack ? LevelManager.GetTrack(LevelManager.allOnOneTrackIndex).transform : transform;

		foreach (CelestialBody body in moon.celestialBodies)
		{
			body.ResetRotation();
		}

		CelestialBody.SetRotationScale(1);

		if (LevelManager.allOnOneTrack)
		{
			allInOnePlayerIndex++;
		}
	
		if (Settings.GameMode == GameMode.SinglePlayer)
		{
			bestDistance.Init(SinglePlayerStatsManager.DistanceHighscore);
			lastDistance.Init(SinglePlayerStatsManager.Distance);

			if (PlayerID == 0)
			{
				bestDistance.SetColor(Color.red);
			}
			else if (Settings.selectedTheme == Themes.Xmas2015)
			{
				bestDistance.SetColor(Colors.Xmas2015Text);
			}
		}
		else
		{
			bestDistance.Init(0);
			lastDistance.Init(0);

			if (PlayerID == 0)
			{
				bestDistance.SetColor(LevelManager.GetMultiplayerColor(0));
			}
		}

		Pause(false);

		moon.ResetTrail();
		moon.Pause(false);
	}

	// Sets the zoom for the track.
	public void SetStartGameTransition(float timer)
	{
		// A timer at or below 0 gives the final game zoom. Lerp clamps its factor, so any timer
		// from 0.5 up gives size 5 and offset 3. At 0.25 the size is halfway, about 15 when the
		// game size is 25.
		if (timer <= 0)
		{
			vertCamera.SetOrthoSize(GetGameCamSize());
			vertCamera.cameraOffset.y = 7.5f;
		}
		else
		{
			vertCamera.SetOrthoSize(Mathf.Lerp(GetGameCamSize(), 5, timer * 2));
			vertCamera.cameraOffset.y = Mathf.Lerp(7.5f, 3, timer * 2);
		}
	}

	// Handles moon death, and generation.
	void Update()
	{
		// The background follows the camera even while paused or not playing.
		bg.transform.localPosition = new Vector3(bg.transform.localPosition.x, vertCamera.transform.localPosition.y, bg.transform.localPosition.z);

		if (!LevelManager.Playing || paused)
		{
			return;
		}

		LevelGenerationUpdate();

		if (!MoonDead)
		{
			if (respawnTimer > 0)
			{
				// An alive moon with a positive timer has just respawned, so this countdown ends
				// its invincibility.
				respawnTimer -= Time.deltaTime;
				if (respawnTimer <= 0)
				{
					moon.EndRespawnInvincibility();
				}
			}

			if (!LevelManager.allOnOneTrack)
			{
				if (moon.velocity.y < 0)
				{
					// A falling moon that drops below the camera's height, minus a margin of 17 in
					// landscape or 12 in portrait, is killed.
					if (moon.transform.localPosition.y < vertCamera.height - (DeviceInfo.IsLandscapeDisplay ? 17 : LevelBounds))
					{
						AchievementManager.UnlockAchievement(Achievements.LockTheDoor);
						moon.Kill(new Vector3(moon.transform.localPosition.x, 20, 0));
					}
				}
			}

			if (moon.transform.localPosition.x > Track.LevelBounds || moon.transform.localPosition.x < -Track.LevelBounds)
			{
				if (levelEdge.IsBlocking())
				{
					// Our hitbox, centered on the moon's position, has left the level edge.
					// This can occur due to a minor race condition between the moon position
					// update and the physics system; hitting the edge collider a frame before
					// we update our position. On the next frame there will be a collision
					// event, but in this frame we have to figure it out.

					// To detect this, we check the x position of the moon against the same
					// location the level edge collider is.
					if (moon.transform.localPosition.x > 13)
					{
						// entering from the right

						// right edge checks just use the right edge bounds
						levelEdge.SetEdgeCollider(false, false);
					}
					else if (moon.transform.localPosition.x < -13)
					{
						// left edge checks must be -flipped- as the multipliers are negative
						levelEdge.SetEdgeCollider(true, false);
					}

					// The moon has verifiably left the level edge, kill it.
					moon.Kill(moon.velocity);
				}
				else
				{
					// Without a blocking edge the moon may be outside the bounds; only the flag is
					// updated.
					if (!moonOutside)
					{
						moonOutside = true;
					}
				}
			}
			else
			{
				if (moonOutside)
				{
					moonOutside = false;
				}
			}
		}
		else if (Settings.GameMode == GameMode.MPDistanceLimit || Settings.GameMode == GameMode.MPTimeLimit)
		{
			// if they're dead waiting to respawn
			if (!LevelManager.endGame && MoonDead)
			{
				// The timer starts at respawnTime (2). In its last second the moon slides along a
				// Slerp from the death point to the respawn point, with factor 1 - respawnTimer: 0
				// at 1 s left, 1 at 0 s.
				respawnTimer -= Time.deltaTime;
				if (respawnTimer < 1)
				{
					moon.transform.localPosition = Vector3.Slerp(deathPoint, respawnPoint, 1 - ((respawnTimer * 2) / 2));
				}

				if (respawnTimer <= 0)
				{
					moon.Respawn();
					// Reused as the invincibility countdown, which the alive branch above handles
					// once Respawn has cleared the dead state.
					respawnTimer = 1.5f;
				}
			}
		}
	}

	public void LateUpdate()
	{
		// The level edge follows the camera every frame, even when not playing.
		levelEdgeContainer.localPosition = Vector3.up * vertCamera.transform.localPosition.y;

		if (!LevelManager.Playing || LevelManager.endGame)
		{
			return;
		}

		if (LevelManager.allOnOneTrack)
		{
			if (!MoonDead)
			{
				if (moon.transform.localPosition.y < allInOneDeathHeight)
				{
					moon.Kill(moon.velocity);
				}
			}
		}
		else if (!MoonDead)
		{
			vertCamera.SetHeight(moon.transform.localPosition.y, moon.transform.localPosition.x, false);
		}
		else
		{
			if (respawnTimer > 0)
			{
				// While a respawn slide is under way, the camera keeps following the dead moon,
				// with the flag set to true.
				vertCamera.SetHeight(moon.transform.localPosition.y, moon.transform.localPosition.x, true);
			}
		}
	}

	/// <summary>
	/// called when the moon dies.  spawns the death effects and handles respawn or game over
	/// </summary>
	public void MoonDied(Vector3 pos, Vector3 velocity, Color color)
	{
		AudioController.Play("crash", 0.5f);

		StartCoroutine(SpawnDeathShards(pos, velocity, color));

		levelEdge.SetEndLevel();
		
		if (LevelManager.allOnOneTrack)
		{
			StartCoroutine(LevelManager.GetTrack(LevelManager.allOnOneTrackIndex).DeathColorBackground(LevelManager.GetMultiplayerColor(PlayerID)));
		}
		else if (LevelManager.Players > 1)
		{
			StartCoroutine(DeathColorBackground(LevelManager.GetMultiplayerColor(PlayerID)));
		}
		else
		{
			StartCoroutine(DeathColorBackground(deathBGColor));
		}

		if (Settings.GameMode == GameMode.MPTimeLimit || Settings.GameMode == GameMode.MPDistanceLimit)
		{
			// Only y of respawnPoint is assigned, so x and z keep their previous values, which
			// start at zero. The trail is pushed trackBackDistance along z.
			respawnTimer = respawnTime;
			deathPoint = moon.transform.localPosition;
			respawnPoint.y = deathPoint.y - deathTrackBack;
			moon.trail.transform.localPosition = Vector3.forward * trackBackDistance;
		}
		else
		{
			// In other modes there is no respawn; LevelManager tracks which moons are alive and
			// decides when play ends.
			LevelManager.MoonDying(moon.playerID);
			LevelManager.CalculateMoonsAlive(moon.playerID);
			LevelManager.KillPlayerIfAllOthersDead();
		}
	}

    public void SetBestDistance()
    {
        bestDistance.SetNewHeight(scoreManager.Distance + 1.5f, false);
        lastDistance.SetNewHeight(scoreManager.Distance + 1.5f, true);
    }

	/// <summary>
	/// at the end of the game, the screen trackbacks
	/// in VerticalFollow.cs the trackback is calculated
	/// </summary>
	public void Trackback()
	{
		vertCamera.SetEndGame();
		// Example: moon at 800 in normal trail mode, with orthographic size 25, gives 800 - 500 +
		// 50 = 350. The clamp below keeps it at least 50.
		vertCamera.endStopHeight = moon.transform.localPosition.y - (Settings.ShortTrailMode ? 100 : trackBackDistance) + vertCamera.camera.orthographicSize * 2;

		if (vertCamera.endStopHeight < vertCamera.camera.orthographicSize * 2)
		{
			vertCamera.endStopHeight = vertCamera.camera.orthographicSize * 2;
		}
	}

	/// <summary>
	/// makes a coloured flash
	/// </summary>
	/// <returns></returns>
	public IEnumerator DeathColorBackground(Color c)
	{
		// Alpha starts at 0.5 (timer × 2) and fades to 0 over 0.25 s, alongside a screen shake of
		// the same length.
		deathFlashTimer = 0.25f;
		screenShake.StartShaking(2, 0.25f);

		deathFlash.enabled = true;
		
		do
		{
			// Yielding a plain value resumes the coroutine on the next frame, so the fade steps
			// once per frame.
			yield return 2;
			deathFlashTimer -= Time.deltaTime;
			if (deathFlashTimer < 0)
			{
				c.a = 0;
				deathFlash.enabled = false;
			}
			else
			{
				c.a = deathFlashTimer * 2;
			}
			deathFlash.color = c;
		} while (deathFlashTimer >= 0);
	}

	// Despawns and generates planets based on the level's progression.
	void LevelGenerationUpdate()
	{
		if (LevelManager.allOnOneTrack)
		{
			// All-on-one tracks generate and despawn around the shared top and bottom heights
			// rather than this track's moon.
			while (LevelManager.allOnOneTop + generationDistance > nextPlanetHeight)
			{
				GenerateRandomPlanet();
			}

			// The loop stops at the first planet still in range, because the list is ascending.
			// The i-- keeps the index correct after RemoveAt.
			for (int i = 0; i < celestialBodies.Count; i++)
			{
				if (celestialBodies[i].transform.localPosition.y < LevelManager.allOnOneBottom - trackBackDistance)
				{
					if (celestialBodies[i].IsSpecial) specialPlanetPool.ReturnToPool(celestialBodies[i]);
					else celestialBodyPool.ReturnToPool(celestialBodies[i]);
					celestialBodies.RemoveAt(i);
					i--;
				}
				else
				{
					break;
				}
			}
		}
		else
		{
			while (moon.transform.localPosition.y + generationDistance > nextPlanetHeight)
			{
				GenerateRandomPlanet();
			}

			for (int i = 0; i < celestialBodies.Count; i++)
			{
				if (celestialBodies[i].transform.localPosition.y < moon.transform.localPosition.y - trackBackDistance)
				{
					if (celestialBodies[i].IsSpecial) specialPlanetPool.ReturnToPool(celestialBodies[i]);
					else celestialBodyPool.ReturnToPool(celestialBodies[i]);
					celestialBodies.RemoveAt(i);
					i--;
				}
				else
				{
					break;
				}
			}
		}
	}

	// Gets a random position on the track to generate a planet.
	void GenerateRandomPlanet()
	{
		// spawn special planet instead
		CelestialBody body = null;
		// With specialPlanetCount at 1, the first special planet appears once nextPlanetHeight
		// passes 1000. Its sprite index cycles with (count - 1) modulo the sprite count.
		if (nextPlanetHeight > specialPlanetCount * 1000)
		{
			body = specialPlanetPool.GetFromPool(
					new Vector3(UnityEngine.Random.Range(-spawnBounds, spawnBounds), nextPlanetHeight, 0),
					(specialPlanetCount - 1) % specialPlanetPool.sprites.Length,
					transform) as CelestialBody;

			specialPlanetCount++;
		}
		else
		{
			body = celestialBodyPool.GetFromPool(
					new Vector3(UnityEngine.Random.Range(-spawnBounds, spawnBounds), nextPlanetHeight, 0),
					transform) as CelestialBody;
		}

		body.canBeGrappled = true;
			
		celestialBodies.Add(body);

		// The upper size bound grows with height: at 600 it is 1 + 600 / 500 = 2.2, and it is
		// capped at 3.
		body.SetSize(UnityEngine.Random.Range(0.5f, Mathf.Min(1 + ((int)nextPlanetHeight / trackBackDistance), 3)));

		body.renderer.color = Colors.GetNext();

		float moonTime;
		// The first two planets are fixed at x = 5 and x = -5 (±8 in all-on-one) with size 1.
		if (celestialBodies.Count <= 2)
		{
			//use first one to set direction we want player to head and the rotation
			if (celestialBodies.Count == 1)
			{
				body.transform.localPosition = new Vector3(LevelManager.allOnOneTrack ? 8 : 5, body.transform.localPosition.y, 0);
				body.SetSize(1);
			}
			else
			{
				body.transform.localPosition = new Vector3(LevelManager.allOnOneTrack ? -8 : -5, body.transform.localPosition.y, 0);
				body.SetSize(1);
			}
		}
		else if (celestialBodies.Count < 6)
		{
			//Make sure we have some side space on the screen
			if (Mathf.Abs(body.transform.localPosition.x) < 2.5f)
			{
				body.transform.localPosition += Vector3.right * (UnityEngine.Random.Range(2.0f, 5.0f) * Mathf.Sign(body.transform.localPosition.x));
			}
		}
		else if (LevelManager.allOnOneTrack)
		{
			GrappleMoon leadMoon = LevelManager.GetLeadMoon();

			// If the lead moon has not grappled for over 3 s, the planet is moved to where the
			// moon's straight-line path reaches this height, clamped to spawnBounds. The timer is
			// reset, so the next correction needs another 3 s.
			if (leadMoon.timeSinceGrappled > 3)
			{
				leadMoon.timeSinceGrappled = 0;

				float t = (body.transform.localPosition.y - leadMoon.transform.localPosition.y) / leadMoon.velocity.y;

				body.transform.localPosition = new Vector3(Mathf.Clamp(leadMoon.transform.localPosition.x + leadMoon.velocity.x * t, -spawnBounds, spawnBounds), body.transform.localPosition.y, 0);
			}
		}
		else
		{
			moonTime = moon.timeSinceGrappled;
		
			if (moonTime > 3)
			{
				moon.timeSinceGrappled = 0; 

				float t = (body.transform.localPosition.y - moon.transform.localPosition.y) / moon.velocity.y;

				body.transform.localPosition = new Vector3(Mathf.Clamp(moon.transform.localPosition.x + moon.velocity.x * t, -spawnBounds, spawnBounds), body.transform.localPosition.y, 0);
			}
		}

		// The random term uses integer division, so every 500 units of height removes 1 from it.
		// Example at height 1200 with size 1: max(8, 15 - 2) = 13. Higher up, the size-based
		// minimum takes over.
		nextPlanetHeight += Mathf.Max(5 + body.Size * 3, UnityEngine.Random.Range(10f, 20f) - ((int)nextPlanetHeight / 500));

		body.grappleCount = 0;
		body.index = totalGeneratedPanets++;
	}

	IEnumerator SpawnDeathShards(Vector3 pos, Vector3 velocity, Color color)
	{
		// The shards start two fixed physics steps back along the velocity.
		pos -= velocity * Time.fixedDeltaTime * 2;
		// Yields come after shards 0, 25 and 50, so the 75 shards appear over four frames: 1, 25,
		// 25 and 24.
		for (int i = 0; i < 75; i++)
		{
			MoonShard shard = shardsPool.GetFromPool(pos, transform) as MoonShard;

			shard.Init(velocity, 0.125f);

			if (i == 0)
			{
				if (shardMaterial == null)
				{
					// The material is taken from the first shard only once. Every shard shares it,
					// so recolouring it affects all shards that use it.
					shardMaterial = shard.renderer.material;
				}
				shardMaterial.color = color;
			}

			shard.renderer.sharedMaterial = shardMaterial;
			
			if (i % 25 == 0)
			{
				yield return 0;
			}
		}
	}
}

/*
 * Runs a one-time tutorial that pauses the moon at set heights, shows a label and a looping
 * flip-book animation, and waits for the player to press, hold or release. BeginTutorial must be
 * called first to hand over the moon, and it starts the state machine only while the "tutorial"
 * PlayerPrefs int is 0. Each Update advances the animation, then any timed input lock, then one
 * state-machine step. PauseMoon and UnpauseMoon also set the static CelestialBody.RotationScale,
 * so the pause reaches every body.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	private UILabel tutorialText;
	public UISprite textBack;
	private TutorialState tutorialState;
	private GrappleMoon moon;

	private CelestialBody firstPlanetTarget;
	private float loopTimer;
	private int loops;
	private float blockInputTimer;

	[SerializeField]
	private Texture2D animSheet1;
	[SerializeField]
	private Texture2D animSheet2;
	[SerializeField]
	private Texture2D animSheet3;
	[SerializeField]
	private Texture2D animSheet4;
	[SerializeField]
	private Texture2D animSheet5;
	[SerializeField]
	private UITexture animFrame;
	private Rect uvRect;
	private float animIndex;
	private int lastAnimIndex;
	private int framesPerRow = 5;
	/// <summary>
	/// The frames are spread over five sheets of 25 each, so the fifth sheet holds only frames 100
	/// to 107.
	/// </summary>
	private int totalFrames = 108;
	/// <summary>
	/// This is one frame's width and height in UV units, so a row of five frames covers about 0.891
	/// of the sheet.
	/// </summary>
	private float frameWidthNormalised = 0.17822266f;

	void Awake () {
		tutorialText = GetComponent<UILabel>();
		ShowText(false);
		tutorialState = TutorialState.DoNothing;
		uvRect = new Rect();
		uvRect.width = frameWidthNormalised;
		uvRect.height = frameWidthNormalised;
		animFrame.uvRect = uvRect;
		animFrame.mainTexture = animSheet1;
	}

	public void BeginTutorial(GrappleMoon moon) {
		if (PlayerPrefs.GetInt("tutorial", 0) == 0) {
			animFrame.enabled = true;
			tutorialState = TutorialState.Begin;
		}
		else {
			animFrame.enabled = false;
		}
		this.moon = moon;
	}

	void Update () {
		if (animFrame.enabled) {
			// Advances at 30 animation frames per second, independent of the frame rate.
			animIndex += Time.deltaTime * 30f;
			if (animIndex > lastAnimIndex) {
				// After the wrap, animIndex is below lastAnimIndex, which is the case that
				// switches back to the first sheet.
				if (animIndex > totalFrames)
					animIndex -= totalFrames;

				if (animIndex > 100 && lastAnimIndex < 100) {
					animFrame.mainTexture = animSheet5;
				}

				if (animIndex > 75 && lastAnimIndex < 75) {
					animFrame.mainTexture = animSheet4;
				}
				else if (animIndex > 50 && lastAnimIndex < 50) {
					animFrame.mainTexture = animSheet3;
				}
				else if (animIndex > 25 && lastAnimIndex < 25) {
					animFrame.mainTexture = animSheet2;
				}
				else if (animIndex < lastAnimIndex) {
					animFrame.mainTexture = animSheet1;
				}


				lastAnimIndex = (int)animIndex;

				// Example: index 57 gives 57 % 25 = 7, so column 7 % 5 = 2 puts x at 0.356, and
				// row 7 / 5 = 1 puts y at 1 - 0.178 - 0.178 = 0.644, counting rows down from the
				// top of the sheet.
				uvRect.x = (lastAnimIndex % (framesPerRow*framesPerRow)) % framesPerRow * frameWidthNormalised;
				uvRect.y = 1f - ((lastAnimIndex % (framesPerRow * framesPerRow)) / framesPerRow) * frameWidthNormalised - frameWidthNormalised;
				animFrame.uvRect = uvRect;
			}
		}
		// While the lock lasts, the state machine is skipped and input is cancelled again every
		// frame. The frame on which the timer goes negative releases the lock.
		if (blockInputTimer > 0) {
			blockInputTimer -= Time.deltaTime;
			if (blockInputTimer >= 0)
				LockInput();
			else
				moon.InputLocked = false;

			return;
		}

		// Disabling the component stops all further Updates, so this cleanup runs once.
		if (tutorialState == TutorialState.DoNothing || moon.Dying || moon.Dead) {
			ShowText(false);
			enabled = false;
			moon.InputLocked = false;
			animFrame.enabled = false;
			textBack.enabled = false;
			return;
		}

		#region State machine
		switch (tutorialState) {
			case TutorialState.Begin:
				if (moon.transform.position.y > 40) {
					tutorialState = TutorialState.InitialMessage;
					// Passing an empty string keeps the label hidden, but the backing sprite is
					// switched on explicitly below.
					PauseMoon(string.Empty);
					animFrame.enabled = true;
					textBack.enabled = true;
					SetInputLock(0.5f);
				}				
				break;
			case TutorialState.InitialMessage:
				if (InputManager.GetInputState() == InputState.Pressed) {
					tutorialState = TutorialState.TutorialFinished;
					UnpauseMoon();
					SetInputLock(0.25f);
					AudioController.Play("ui button");
					animFrame.enabled = false;
					textBack.enabled = false;
				}	
				break;
			case TutorialState.MovingAgain:
				if (moon.transform.position.y > 140) {
					tutorialState = TutorialState.BeginLoop;
					PauseMoon("Tap and hold to loop around objects. Let's do 2 full rotations.");
				}
				break;
			case TutorialState.BeginLoop:
			case TutorialState.LoopReleased:
				if (InputManager.GetInputState() == InputState.Pressed) {
					UnpauseMoon();
					// The first press records the grapple target. A press after an early release
					// re-attaches the moon to that target, so the loop count carries on.
					if (tutorialState == TutorialState.BeginLoop) {
						firstPlanetTarget = moon.GetGrappleTarget();
						loopTimer = 0;
						loops = 0;
						tutorialState = TutorialState.FirstLoop;
					}
					else {
						moon.SetGrappleTarget(firstPlanetTarget);
						tutorialState = TutorialState.LoopBackOn;
					}
				}
				break;
			case TutorialState.FirstLoop:
			case TutorialState.LoopBackOn:
				if (InputManager.GetInputState() == InputState.Released) {
					tutorialState = TutorialState.LoopReleased;
					PauseMoon("Don't let go too early. Remember to hold.");
				}
				else {
					loopTimer += Time.deltaTime;
					if (moon.LockedInOrbit) {
						if (firstPlanetTarget == null) {
							firstPlanetTarget = moon.GetGrappleTarget();
						}

						// A loop counts when the moon passes left of the target within 0.5 units
						// of its height. The 0.125 s timer stops one pass from counting twice.
						if (loopTimer > 0.125f) {
							if (moon.transform.position.x < firstPlanetTarget.transform.position.x) {
								if (Mathf.Abs(moon.transform.position.y - firstPlanetTarget.transform.position.y) < 0.5f) {
									loops++;
									loopTimer = 0f;
									if (loops >= 2) {
										PauseMoon("When you release, you will continue to travel forward. Don't crash, have fun!");
										tutorialState = TutorialState.LoopFinished;
									}
								}
							}
						}
					}
				}
				break;
			case TutorialState.LoopFinished:
				// Waits until no input at all, so the held press from the loops does not carry
				// into the straight shot.
				if (InputManager.GetInputState() == InputState.None) {
					tutorialState = TutorialState.TutorialFinished;
					UnpauseMoon();
					moon.TutorialStraightShot();
					SetInputLock(0.25f);
				}
				break;
			case TutorialState.TutorialFinished:
				LevelManager.TutorialMode = false;
				// On the next frame, DoNothing triggers the shutdown branch near the top of
				// Update.
				tutorialState = TutorialState.DoNothing;
				break;
		}
		#endregion
	}

	private void PauseMoon(string text) {
		moon.Pause(true);
		moon.InputLocked = true;
		// With empty text, the label's current visibility is left as it is.
		if (text != string.Empty) {
			ShowText(true);
			tutorialText.text = text;
		}
		CelestialBody.RotationScale = 0f;
	}

	private void UnpauseMoon() {
		moon.Pause(false);
		moon.InputLocked = false;
		ShowText(false);
		CelestialBody.RotationScale = 1f;
	}

	private void SetInputLock(float duration) {
		blockInputTimer = duration;
		LockInput();
	}

	private void LockInput() {
		moon.CancelInput();
		moon.InputLocked = true;
	}

	private void ShowText(bool show) {
		tutorialText.enabled = show;
		textBack.enabled = show;
	}
}

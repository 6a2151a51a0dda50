/*
 * Drives a player moon that flies in straight lines until it latches a grapple onto a nearby
 * celestial body, then circles that body at a fixed radius and angular speed. Update reads input
 * and picks a target, but only while the grapple head is back at the moon. FixedUpdate moves the
 * moon and sends the head out; once the head reaches the target and the moon starts moving away
 * from it, GrappleOn locks the orbit. Releasing input turns the orbit back into straight flight
 * along the tangent through GrappleRelease. Reaching a new target also drains its colour into the
 * grapple and trail over DrainTime seconds.
 */
using UnityEngine;

public class GrappleMoon : BaseMoon
{
    public static float grappleRange = 20f;
    public static float DrainTime = 0.5f;

    [HideInInspector]
    public Grapple grapple;
    private CelestialBody grappleTarget;
    private CelestialBody lastGrappleTarget;
    private float grappleSpeed;
    [HideInInspector]
    public GravityWell orbitCircle;

    [HideInInspector]
    public float timeSinceGrappled = 0f;

    [SerializeField]
    private TrailManager[] trailTypes;
    private TrailManager trail;
    [SerializeField]
    private Transform trailParent;
    /// <summary>
    /// Counts down from DrainTime after each drain; while it is above zero, Update blends the
    /// grapple colour from previousColor to nextColor.
    /// </summary>
    private float nextColorTimer = 0f;
    private Color previousColor;
    private Color nextColor;

    public bool GrappleTargetLocked { get; protected set; }

    protected override void Awake()
    {
        base.Awake();

        nextColor = Color.white;
        previousColor = Color.white;

        SetTrailType();
        // The level edge is blocked while the moon flies free. Reaching a target unblocks it, and
        // a release blocks it again.
        LevelEdge.SetBlocked(true);
    }

    public override void Init()
    {
        base.Init();

        // With the default range of 20 this gives 3 units, which is how far the grapple head moves
        // per physics step, since MoveTowards is given no time scaling.
        grappleSpeed = GrappleMoon.grappleRange * 0.15f;
        grapple.gameObject.SetActive(true);
        orbitCircle.renderer.enabled = false;
        rigidbody.rotation = Quaternion.identity;
        rigidbody.velocity = Vector3.zero;

        trail.Reset();
    }

    /// <summary>
    /// Moon-to-grapple distance from the previous physics step while the head sits on the target.
    /// It starts at float.MaxValue so the first contact step can never lock the orbit.
    /// </summary>
    private float lastDistance = float.MaxValue;

    private void SetTrailType()
    {
        if (trail != null)
        {
            Destroy(trail);
        }

        // Indices outside 0..2 fall back to the first trail prefab.
        int t = (int)Settings.PlayerTrail;
        // Assure within bounds
        if (t < 0 || t >= 3)
        {
            t = 0;
        }

        TrailManager prefab = trailTypes[t];
        trail = Instantiate(prefab) as TrailManager;
        trail.transform.parent = trailParent;
        trail.transform.localPosition = Vector3.zero;
    }

    public float GetTrailBottom()
    {
        return trail.trails[0].bounds.min.y;
    }

    public override void Pause(bool pause)
    {
        base.Pause(pause);
        trail.Pause(pause);
    }
    protected override void Update()
    {
        base.Update();

        if (nextColorTimer > 0)
        {
            nextColorTimer -= Time.deltaTime;
            // Lerp gives previousColor with the full timer left and nextColor at zero. With
            // DrainTime 0.5 and 0.25 left, the colour is halfway.
            Color c = Color.Lerp(nextColor, previousColor, nextColorTimer / GrappleMoon.DrainTime);
            grapple.SetColor(c);
            trail.SetColorBlend(nextColorTimer / GrappleMoon.DrainTime);
        }

        if (Paused || Dead || Dying)
        {
            return;
        }

        // Input
        if (!InputLocked)
        {
            bool releaseInput = Settings.HoldMode ? InputManager.IsUp() : InputManager.GetInputState() == InputState.Pressed;
            if (releaseInput && LockedInOrbit)
            {
                // The new velocity is perpendicular to the radius in the XY plane and keeps the
                // orbit's speed; its sign follows lockedClockwise so the moon leaves along its
                // direction of travel.
                velocity = Vector3.Cross(Vector3.back, orbitCentre - transform.position).normalized * velocity.magnitude * (lockedClockwise ? 1 : -1);

                LockedInOrbit = false;
                orbitCircle.renderer.enabled = false;

                GrappleRelease();
            }

            bool grappleInput = Settings.HoldMode ? InputManager.IsDown() : InputManager.GetInputState() == InputState.Pressed;
            // A new target is only chosen while none is held and the grapple head has returned to
            // within 1 unit of the moon.
            if (grappleInput && grappleTarget == null && Vector3.Distance(grapple.transform.position, transform.position) < 1f)
            {
                CelestialBody body = GetClosestCelestialBody(transform.position, velocity, grappleRange, true, lastGrappleTarget);

                grappleTarget = body;

                if (body != null)
                {
                    lastDistance = float.MaxValue;
                }
            }
        }

        // Store the time since this moon grappled
        if (!LockedInOrbit)
        {
            // GrappleRelease resets this to zero, so it measures free flight since the last
            // release.
            timeSinceGrappled += Time.deltaTime;
        }
    }

    protected override void FixedUpdate()
    {
        if (Paused)
            return;

        base.FixedUpdate();

        // Locked in orbital case
        if (LockedInOrbit)
        {
            // lockedSpeed is in radians per second, and the moon is placed on a circle of radius
            // lockedDistance around orbitCentre.
            lockedAngle += lockedSpeed * Time.fixedDeltaTime;
            rigidbody.MovePosition(orbitCentre + new Vector3(lockedDistance * Mathf.Cos(lockedAngle), lockedDistance * Mathf.Sin(lockedAngle), 0));

            if (lockedSpeed > 0)
            {
                renderer.transform.rotation = Quaternion.Euler(0, 0, lockedAngle * Mathf.Rad2Deg);
            }
            else
            {
                // A negative speed runs the other way around the circle, so the sprite is turned
                // half a turn to face its motion.
                renderer.transform.rotation = Quaternion.Euler(0, 0, lockedAngle * Mathf.Rad2Deg + 180);
            }
        }

        if (!LockedInOrbit)
        {
            rigidbody.MovePosition(transform.position + velocity * Time.fixedDeltaTime);
        }

        // Aiming at a planet
        if (grappleTarget != null)
        {
            if (!LockedInOrbit)
            {
                grapple.transform.position = Vector3.MoveTowards(grapple.transform.position, grappleTarget.transform.position, grappleSpeed);

                // The target is dropped once the head is more than grappleRange from the moon;
                // with no target, the head then drifts back in the else branch below.
                if (Vector3.Distance(grapple.transform.position, transform.position) > grappleRange)
                {
                    grappleTarget = null;
                }
                else if (Vector3.Distance(grapple.transform.position, grappleTarget.transform.position) < 0.05f)
                {
                    GrappleHitTarget();

                    float dist = Vector3.Distance(transform.position, grapple.transform.position);
                    // The orbit locks on the first step the moon gets farther from the head, just
                    // past its closest approach, where its velocity is nearly perpendicular to the
                    // radius.
                    if (dist > lastDistance)
                    {
                        GrappleOn(grappleTarget);
                    }
                    lastDistance = dist;
                }
            }
        }
        else
        {
            // The head returns at three quarters of grappleSpeed toward where the moon will be on
            // the next step.
            grapple.transform.position = Vector3.MoveTowards(grapple.transform.position, transform.position + velocity * Time.fixedDeltaTime, grappleSpeed * 0.75f);
        }
    }

    /// <summary>
    /// Runs on every physics step while the head rests on the target. The drain block runs only
    /// when the target differs from lastGrappleTarget, and lastGrappleTarget is set only when the
    /// drained colour is not white.
    /// </summary>
    private void GrappleHitTarget()
    {
        GrappleTargetLocked = true;
        if (lastGrappleTarget != grappleTarget)
        {
            grappleTarget.canBeGrappled = false;

            previousColor = nextColor;
            nextColor = grappleTarget.DrainColor();
            if (nextColor != Color.white)
            {
                nextColorTimer = GrappleMoon.DrainTime;
                trail.SetNewColor(nextColor);
                lastGrappleTarget = grappleTarget;
                grappleTarget.renderer.color = Color.white;

                if (Settings.SpeedsUp)
                {
                    SpeedUp(25f);
                }
            }

            LevelEdge.SetBlocked(false);
        }
    }

    void GrappleOn(CelestialBody target)
    {
        AudioController.Play("grapple launch");
        orbitCentre = grappleTarget.transform.position;
        LockedInOrbit = true;

        lockedDistance = Vector3.Distance(orbitCentre, transform.position);
        // Angular speed is linear speed over radius, so speed 6 at radius 3 gives 2 radians per
        // second; IsClockwise then flips the sign.
        lockedSpeed = velocity.magnitude / lockedDistance;

        float angle = 0f;
        // Clockwise?
        if (IsClockwise(orbitCentre, transform.position, velocity, out angle))
        {
            lockedSpeed *= -1;
        }
        lockedClockwise = lockedSpeed > 0;
        lockedAngle = angle;

        // The circle sprite is placed at z 10, while orbitCentre goes back to z 0 for the orbit
        // maths.
        orbitCentre.z = 10f;
        orbitCircle.transform.position = orbitCentre;
        orbitCentre.z = 0f;
        orbitCircle.renderer.enabled = true;
        orbitCircle.transform.localScale = Vector3.one * (lockedDistance * 1.325f);

        lastDistance = float.MaxValue;
        grappleTarget.rotation = lockedSpeed;

        // Adds ten times the target's size to the score, truncated; for example, size 1.5 adds 15.
        ScoreManager.AddToScore((int)(grappleTarget.Size * 10f));

        LevelEdge.SetBlocked(false);

        trail.Grappled(true);
    }

    void GrappleRelease()
    {
        if (grappleTarget != null)
        {
            GrappleTargetLocked = false;

            grappleTarget.StopDrain();

            grappleTarget = null;

            LevelEdge.SetBlocked(true);

            trail.Grappled(false);

            // Turns the sprite to face the release velocity, offset by 90 degrees.
            renderer.transform.rotation = Quaternion.Euler(Vector3.forward * (Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg - 90f));
        }

        // This runs even with no target, so every call restarts the free-flight timer.
        timeSinceGrappled = 0;
    }

    public override void Kill(Vector3 killNormal)
    {
        LockedInOrbit = false;
        // LockedInOrbit is cleared first so the moon leaves orbit before the grapple is released
        // and hidden.
        GrappleRelease();
        grapple.gameObject.SetActive(false);
        orbitCircle.renderer.enabled = false;

        // Damage the level
        LevelManager.Instance.MoonDied(transform.position, killNormal, grapple.renderer.color);
        trail.JagTrails(killNormal);

        base.Kill(killNormal);
    }

    #region Cheats

    public void CancelInput()
    {
        LockedInOrbit = false;
        InputManager.CancelInput(0f);
        grappleTarget = null;
    }

    public CelestialBody GetGrappleTarget()
    {
        return grappleTarget;
    }

    public void TutorialStraightShot()
    {
        // Points the moon straight up at its current speed before releasing.
        velocity = Vector3.up * velocity.magnitude;
        GrappleRelease();
    }

    public void SetGrappleTarget(CelestialBody target)
    {
        grappleTarget = target;
    }

    #endregion
}

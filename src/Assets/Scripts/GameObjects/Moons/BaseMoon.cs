/*
 * Holds a moon's motion and life state: velocity, orbit data and the Paused, Dying, Dead and
 * InputLocked flags. Init resets it to a visible moon heading up. Each physics step, FixedUpdate
 * checks the moon against every planet in LevelManager's list and calls Kill on contact. Kill
 * hides the moon and starts a countdown that Update runs down to Dead. Helpers pick a grapple
 * target, tell the turning direction round a centre, and scale the speed.
 */
using UnityEngine;

public class BaseMoon : BaseEntity
{
    public static float StartSpeed = 15f;
    public static float Radius = 0.25f;
    public static float DyingTime = 1f;

    [HideInInspector]
    public Vector3 velocity;

    public bool LockedInOrbit { get; protected set; }
    protected Vector3 orbitCentre;
    protected float lockedAngle;
    protected float lockedSpeed;
    protected float lockedDistance;
    protected bool lockedClockwise;

    public bool Paused { get; private set; }
    public bool Dying { get; private set; }
    public bool Dead { get; private set; }
    public bool InputLocked { get; set; }

    private float dyingTimer;

    public virtual void Init()
    {
        // Straight up at StartSpeed, 15 units per second unless changed.
        velocity = Vector3.up * StartSpeed;
        LockedInOrbit = false;
        Dying = false;
        Dead = false;
        InputLocked = false;
        renderer.enabled = true;
    }

    public virtual void Pause(bool pause)
    {
        Paused = pause;
    }

    public virtual void Kill(Vector3 killNormal)
    {
        Dying = true;
        // Update counts this down; Dead is set when it reaches zero, about 60 frames at 60 frames
        // per second for the 1 second default.
        dyingTimer = DyingTime;
        velocity = Vector3.zero;
        renderer.enabled = false;
    }

    protected virtual void Update()
    {
        if (Dying && !Dead)
        {
            dyingTimer -= Time.deltaTime;
            Dead = dyingTimer <= 0f;
        }
    }

    // The moon breaks on any planet it touches
    protected virtual void FixedUpdate()
    {
        if (Dying || Dead)
        {
            return;
        }

        foreach (CelestialBody body in LevelManager.Instance.CelestialBodies)
        {
            Vector3 away = transform.position - body.transform.position;
            // Contact is centre distance below the planet's scaled radius plus the moon's; a
            // planet of Size 2 kills within 2 × 0.5 + 0.25 = 1.25.
            if (away.magnitude < body.Size * CelestialBody.Radius + Radius)
            {
                // The vector passed points from the planet to the moon and is as long as the
                // moon's speed.
                Kill(away.normalized * velocity.magnitude);
                // Stops at the first planet touched, so a moon dies at most once a step.
                return;
            }
        }
    }

    // The nearest grappleable planet within range (ahead of the moon only, if asked), other than the one to ignore
    public CelestialBody GetClosestCelestialBody(Vector3 position, Vector3 direction, float range, bool aheadOnly, CelestialBody ignore)
    {
        CelestialBody closest = null;
        // Starting at range drops bodies farther away; with <=, a body exactly at range counts,
        // and on equal distances the later body in the list wins.
        float closestDistance = range;

        foreach (CelestialBody body in LevelManager.Instance.CelestialBodies)
        {
            Vector3 offset = body.transform.position - position;
            // A dot product of zero or less means the body is beside or behind the given
            // direction.
            if (body == ignore || !body.canBeGrappled || (aheadOnly && Vector3.Dot(offset, direction) <= 0f))
            {
                continue;
            }

            if (offset.magnitude <= closestDistance)
            {
                closest = body;
                closestDistance = offset.magnitude;
            }
        }
        return closest;
    }

    // Whether moving with that velocity at that position goes clockwise round the centre; angle is the position's angle round it in radians
    public bool IsClockwise(Vector3 centre, Vector3 position, Vector3 direction, out float angle)
    {
        Vector3 offset = position - centre;
        angle = Mathf.Atan2(offset.y, offset.x);
        // The z part of the 2D cross product; negative means clockwise. Example: centre (0,0),
        // position (1,0), direction (0,-1): 1 × -1 − 0 × 0 = -1, so clockwise, and angle is 0.
        return offset.x * direction.y - offset.y * direction.x < 0f;
    }

    // Speeds the moon up by that percentage
    public void SpeedUp(float percent)
    {
        // Example: 10 gives ×1.1; a negative percentage slows the moon, and -100 stops it.
        velocity *= 1f + percent / 100f;
    }
}

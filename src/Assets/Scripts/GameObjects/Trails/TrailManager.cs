/*
 * Manages an entity's child trails. Awake gives each trail its own material and records its local
 * start position, and Reset restores those positions. Colour changes move from trail to trail, and
 * SetNewColor must come before SetColorBlend.
 */
using UnityEngine;
using System.Collections;

public class TrailManager : BaseEntity
{
    public TrailRenderer[] trails;
    private Vector3[] trailInitialPositions;

    private int trailIndex = 0;
    private Color trailPreviousColor;
    private Color trailNextColor;

    protected bool Paused { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        trailPreviousColor = Color.white;

        trails = GetComponentsInChildren<TrailRenderer>();
        trailInitialPositions = new Vector3[trails.Length];

        for(int i = 0; i < trails.Length; i++)
        {
            // Copying the material lets each trail change colour without altering the shared asset
            // or the other trails.
            trails[i].material = new Material(trails[i].material);
            trailInitialPositions[i] = trails[i].transform.localPosition;
        }
    }

    protected virtual void Update()
    {

    }

    public void Reset()
    {
        StartCoroutine(ResetTrailRenderers());
        for (int i = 0; i < trails.Length; i++)
        {
            trails[i].transform.localPosition = trailInitialPositions[i];
        }
    }

    IEnumerator ResetTrailRenderers()
    {
        // A negative time drops existing trail points, and after one yielded frame every trail
        // gets the first trail's time back.
        float t = trails[0].time;
        for (int i = 0; i < trails.Length; i++)
        {
            trails[i].material.color = Colors.EntityColors[i];
            trails[i].time = -1;
        }
        yield return 1;
        for (int i = 0; i < trails.Length; i++)
        {
            trails[i].time = t;
        }
    }

    // Puts the trails back to their start colours
    public virtual void ResetColors()
    {
        trailIndex = 0;
        for (int i = 0; i < trails.Length; i++)
        {
            trails[i].material.color = Colors.EntityColors[i];
        }
    }

    public virtual void Pause(bool pause)
    {
        Paused = pause;
    }

    public virtual void Grappled(bool grappledOn)
    {

    }

    public void SetNewColor(Color c)
    {
        // Wraps around, so with three trails the index goes 1, 2, 0, 1.
        trailIndex++;
        if (trailIndex >= trails.Length)
        {
            trailIndex = 0;
        }

        trailPreviousColor = trails[trailIndex].material.color;
        trailNextColor = c;
    }

    public void SetColorBlend(float drainTime)
    {
        // A drainTime of 0 gives the new colour and 1 the old one, so 0.25 is three parts new to
        // one part old.
        trails[trailIndex].material.color = Color.Lerp(trailNextColor, trailPreviousColor, drainTime);
    }

    public void JagTrails(Vector3 killNormal)
    {
        // Crossing with the forward axis turns the normal 90 degrees in the XY plane, so the
        // trails jitter sideways to it by up to 0.0125.
        killNormal = Vector3.Cross(killNormal, Vector3.forward);

        for (int i = 0; i < trails.Length; i++)
        {
            trails[i].transform.position += killNormal * UnityEngine.Random.Range(-0.0125F, 0.0125F);
        }
    }
}

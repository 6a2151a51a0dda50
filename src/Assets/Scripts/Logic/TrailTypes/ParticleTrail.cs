/*
 * Runs a trail made from a particle system, using the particles' start color in place of trail
 * renderer colors. Emission is switched off while the trail is paused. Each new color records the
 * current one first, so blending can fade between the two.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleTrail : TrailManager
{
    [SerializeField]
    private ParticleSystem particles;

    public override Color GetTrailColor()
    {
        return particles.startColor;
    }

    public override void Pause(bool pause)
    {
        base.Pause(pause);
        particles.enableEmission = !pause;
    }

    protected override IEnumerator ResetTrailRenderers()
    {
        particles.Clear();
        Pause(true);
        yield return StartCoroutine(base.ResetTrailRenderers());
    }

    public override void ResetColors()
    {
        if (!canBeColored)
        {
            return;
        }
        particles.startColor = Colors.GetTrailColor(0);
    }

    public override void SetNewColor(Color c)
    {
        if (!canBeColored)
        {
            return;
        }
        // Nearly transparent colors, with alpha below 0.1, are replaced with white.
        if (c.a < 0.1f)
        {
            c = Color.white;
        }
        trailPreviousColor = particles.startColor;
        trailNextColor = c;
        if (!blendColors)
        {
            particles.startColor = c;
        }
    }

    public override void SetColorBlend(float drainTime)
    {
        if (!canBeColored || !blendColors)
        {
            return;
        }
        // A drainTime of 0 gives the new color, 1 gives the previous one and 0.5 gives the color
        // halfway between them.
        particles.startColor = Color.Lerp(trailNextColor, trailPreviousColor, drainTime);
    }

    protected override void SetTrailColor(int trailIndex, Color c)
    {
    }
}

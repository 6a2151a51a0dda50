/*
 * Emits pooled sprites from an emission point at a timed rate, with optional random offset,
 * forward-facing or random rotation, and one shared color. The color can switch instantly or be
 * blended through SetNewColor followed by SetColorBlend. Sprites take the current color only when
 * they are emitted, so later color changes do not affect sprites already in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpritePool))]
public class SpriteTrail : TrailManager
{
    [SerializeField]
    private float emissionRate = 1f;

    private SpritePool pool;
    private BaseEntity temp;

    [SerializeField]
    private Transform emissionPoint;
    [SerializeField]
    private float randomXOffset;
    [SerializeField]
    private bool pointForwards;
    [SerializeField]
    private bool smarterForwardAngle;
    [SerializeField]
    private float randomRotation;

    private float timer;
    private float previousAngle;
    private Color color = Color.white;

    protected override void Awake()
    {
        base.Awake();

        pool = GetComponent<SpritePool>();
        timer = 1f;
    }

    private void LateUpdate()
    {
        if (Paused)
        {
            return;
        }

        // The timer drains from 1 at emissionRate per second. With emissionRate 4, a sprite is
        // emitted about every 0.25 s. At most one sprite is emitted per frame, and any overshoot
        // is discarded when the timer resets to 1.
        timer -= Time.deltaTime * emissionRate;
        if(timer <= 0f)
        {
            timer = 1f;

            if (randomXOffset != 0f)
            {
                // The random offset is applied along the emission point's local right axis, within
                // ±randomXOffset.
                temp = pool.GetFromPool(emissionPoint.position + emissionPoint.right * Random.Range(-randomXOffset, randomXOffset), null);
            }
            else
            {
                temp = pool.GetFromPool(emissionPoint.position, null);
            }

            if (pointForwards)
            {
                if (smarterForwardAngle)
                {
                    // DeltaAngle gives the shortest signed difference, so the sprite faces halfway
                    // between the current and the previous emission angle, even across the wrap.
                    // For example, current 350 and previous 10 gives 350 + 20 × 0.5 = 360.
                    temp.transform.rotation = Quaternion.Euler(0f, 0f, emissionPoint.rotation.eulerAngles.z + Mathf.DeltaAngle(emissionPoint.rotation.eulerAngles.z, previousAngle) * 0.5f);
                }
                else
                {
                    temp.transform.rotation = Quaternion.Euler(0f, 0f, emissionPoint.rotation.eulerAngles.z);
                }
            }
            else if(randomRotation != 0f)
            {
                temp.transform.rotation = Quaternion.Euler(0f, 0f, Random.Range(-randomRotation, randomRotation));
            }

            temp.renderer.color = color;

            // previousAngle is updated only at emission and only in this mode, so it holds the
            // angle at the last emitted sprite rather than at the last frame.
            if(smarterForwardAngle)
            {
                previousAngle = emissionPoint.rotation.eulerAngles.z;
            }
        }
    }

    public override Color GetTrailColor()
    {
        return color;
    }

    protected override IEnumerator ResetTrailRenderers()
    {
        pool.ReturnAllToPool();
        yield break;
    }

    public override void ResetColors()
    {
        if(canBeColored)
        {
            color = Colors.GetTrailColor(0);
        }
    }

    public override void SetNewColor(Color c)
    {
        if (!canBeColored)
        {
            return;
        }

        // With blending on, only the endpoints are stored, and color changes later as
        // SetColorBlend is called.
        trailPreviousColor = color;
        trailNextColor = c;
        if (!blendColors)
        {
            color = c;
        }
    }

    public override void SetColorBlend(float drainTime)
    {
        if (!canBeColored || !blendColors)
        {
            return;
        }

        // drainTime 0 gives the new color and drainTime 1 gives the previous color.
        color = Color.Lerp(trailNextColor, trailPreviousColor, drainTime);
    }

    protected override void SetTrailColor(int trailIndex, Color c)
    {
    }
}

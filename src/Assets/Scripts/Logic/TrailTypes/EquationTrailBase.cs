/*
 * Base for trails whose first renderer follows a position that a subclass equation computes on
 * each unpaused frame. An optional second renderer is mirrored through the origin. Grappling
 * switches the speed the equation uses between its loop and linear values.
 */
using UnityEngine;

public abstract class EquationTrailBase : TrailManager
{
    public float linearSpeed = 10f;
    public float loopSpeed = 50f;
    public float LineDistance = 0.5f;

    protected float speed;  
    protected Vector3 pos;

    protected override void Awake()
    {
        base.Awake();
        speed = linearSpeed;
        pos = Vector3.zero;
    }

    protected override void Update()
    {
        if (Paused)
        {
            return;
        }
        CalculateEquation();

        trails[0].transform.localPosition = pos;
        if (trails.Length > 1)
        {
            // The second trail mirrors the first through the origin, so (1, 2, 0) places it at
            // (-1, -2, 0).
            trails[1].transform.localPosition = -trails[0].transform.localPosition;
        }
    }

    protected abstract void CalculateEquation();

    public override void Grappled(bool grappledOn)
    {
        base.Grappled(grappledOn);
        speed = grappledOn ? loopSpeed : linearSpeed;              
    }
}

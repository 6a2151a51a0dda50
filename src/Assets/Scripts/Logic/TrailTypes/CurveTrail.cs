/*
 * Moves the trail horizontally by sampling an AnimationCurve at a phase that advances with speed
 * over time.
 */
using UnityEngine;

public class CurveTrail : EquationTrailBase
{
    [SerializeField]
    private AnimationCurve curve;
    private float phase;

    protected override void CalculateEquation()
    {
        phase += speed * Time.deltaTime;
        // The curve's output is scaled by LineDistance. For example, a curve value of 0.5 with
        // LineDistance 2 gives x = 1.
        pos.x = curve.Evaluate(phase) * LineDistance;
    }
}

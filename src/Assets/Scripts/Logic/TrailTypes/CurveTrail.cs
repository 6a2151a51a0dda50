using UnityEngine;

public class CurveTrail : EquationTrailBase
{
    [SerializeField]
    private AnimationCurve curve;

    protected override void CalculateEquation()
    {
        pos.x = curve.Evaluate(speed * Time.time) * LineDistance;
    }
}

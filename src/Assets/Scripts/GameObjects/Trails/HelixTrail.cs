/*
 * Swings two child trails to opposite sides of the local x axis on a sine wave of amplitude
 * helixDistance. The phase advances faster while the moon is grappled on than in free flight.
 */
using UnityEngine;

public class HelixTrail : TrailManager
{
    public float helixSpeed = 10f;
    public float helixLoopSpeed = 50f;
    public float helixDistance = 0.5f;

    private float speed;
    private float phase;

    protected override void Awake()
    {
        base.Awake();
        speed = helixSpeed;
    }

    protected override void Update()
    {
        if (Paused)
            return;

        phase += Time.deltaTime * speed;
        trails[0].transform.localPosition = Vector3.right * Mathf.Sin(phase) * helixDistance;
        trails[1].transform.localPosition = -trails[0].transform.localPosition;
    }

    public override void Grappled(bool grappledOn)
    {
        base.Grappled(grappledOn);
        speed = grappledOn ? helixLoopSpeed : helixSpeed;
    }
}

using UnityEngine;

public class CelestialBody : BaseEntity
{
    public static float Radius = 0.5f;
    public static float RotationScale { get; set; }

    [HideInInspector]
    public bool canBeGrappled;
    [HideInInspector]
    public float rotation;

    public float Size { get; private set; }

    // Taken from the pool: a fresh planet
    private void OnEnable()
    {
        canBeGrappled = true;
        ResetRotation();
    }

    private void Update()
    {
        transform.rotation = transform.rotation * Quaternion.Euler(0f, 0f, rotation * RotationScale * Mathf.Rad2Deg * Time.deltaTime);
    }

    public void SetSize(float size)
    {
        Size = size;
        transform.localScale = Vector3.one * size;
    }

    public void ResetRotation()
    {
        rotation = 0f;
        transform.rotation = Quaternion.identity;
    }

    // The planet's colour: the moon that grapples it turns it white, so it gives its colour once
    public Color DrainColor()
    {
        return renderer.color;
    }

    // The moon has let go: the drained planet can be grappled again
    public void StopDrain()
    {
        canBeGrappled = true;
    }
}

using UnityEngine;

public class CelestialBody : BaseEntity
{
	public static float Radius = 0.5f;
	public static float RotationScale { get; set; }

	[HideInInspector]
	public bool canBeGrappled;
	[HideInInspector]
	public float rotation;
	public bool IsSpecial;
	[HideInInspector]
	public int grappleCount;
	[HideInInspector]
	public int index;

	public float Size { get; private set; }

	private bool drained;

	public static void SetRotationScale (float scale)
	{
		RotationScale = scale;
	}

	// Taken from the pool: a fresh planet
	private void OnEnable ()
	{
		canBeGrappled = true;
		drained = false;
		grappleCount = 0;
		ResetRotation ();
	}

	private void Update ()
	{
		transform.rotation = transform.rotation * Quaternion.Euler(0f, 0f, rotation * RotationScale * Mathf.Rad2Deg * Time.deltaTime);
	}

	public void SetSize (float size)
	{
		Size = size;
		transform.localScale = Vector3.one * size;
	}

	public void ResetRotation ()
	{
		rotation = 0f;
		transform.rotation = Quaternion.identity;
	}

	// The planet gives its colour to the first moon that grapples it, and white after that
	public Color DrainColor ()
	{
		grappleCount++;
		Color color = drained ? Color.white : renderer.color;
		drained = true;
		return color;
	}

	// The moon has let go: the drained planet can be grappled again
	public void StopDrain ()
	{
		canBeGrappled = true;
	}
}

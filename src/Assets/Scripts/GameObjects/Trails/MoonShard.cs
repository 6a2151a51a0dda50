/*
 * Init scatters a shard with a random XY offset within spawnOffset, a velocity change of force
 * scaled by 0 to 1, and a random Z spin.
 */
using UnityEngine;

public class MoonShard : BaseEntity
{
    private Rigidbody rigidbody;

    public void Init(Vector3 force, float spawnOffset)
    {
        rigidbody = GetComponent<Rigidbody>();
        transform.position += (Vector3)Random.insideUnitCircle * spawnOffset;
        rigidbody.AddForce(force * Random.value, ForceMode.VelocityChange);
        rigidbody.rotation = Quaternion.Euler(0, 0, Random.value * 360f);
    }
}

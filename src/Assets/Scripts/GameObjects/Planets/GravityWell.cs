using UnityEngine;

// The ring drawn round the planet the moon orbits
public class GravityWell : BaseEntity
{
}

/*
 * Shakes the object's local position around the origin for a set time. Update picks a new random
 * offset every updatePhase seconds that shrinks with the time left, then eases back to zero and
 * stops.
 */
using UnityEngine;

public class ScreenShake : BaseEntity
{
	// INSPECTORS
	
	public Vector3 shakeDimensions = new Vector3(1.0f, 1.0f, 0.0f);
	[Range(0.0001f, 0.25f)]
	public float updatePhase = 0.125f;
		
	// VARIABLES
	
	private float magnitude;
	private float duration;
	public float durationTimer;
	public float updatePhaseTimer;
	
	private bool shaking;
	private Vector3 target;
	
	// UNITY

	private void Update()
	{
		if( shaking )
		{
			// TIMER
			if( durationTimer > 0f )
			{
				durationTimer -= Time.deltaTime;
				
				if( durationTimer <= 0f )
				{
					magnitude = 0f;
					target = Vector3.zero;
				}
				else
				{
					updatePhaseTimer -= Time.deltaTime;
					
					if( updatePhaseTimer < 0f )
					{
						updatePhaseTimer = updatePhase;
						// The radius is magnitude times the fraction of time left, masked per
						// axis: magnitude 2, duration 1 and 0.5 s left give radius 1.
						target = Vector3.Scale( Random.onUnitSphere * (magnitude * (durationTimer / duration)), shakeDimensions );
					}
				}
			}
			else if( transform.localPosition == target )
			{
				shaking = false;
				return;
			}
			
			// SHAKING
			transform.localPosition = Vector3.MoveTowards( transform.localPosition, target, 0.5f );
		}
	}
	
	// FUNCTIONS
	
	public void StartShaking( float magnitude, float duration )
	{
		shaking = true;
		this.magnitude = magnitude;
		this.duration = durationTimer = duration;
	}
}

/*
 * Moves a camera toward a target height plus half a horizontal offset by smooth damping, in
 * LateUpdate or FixedUpdate as useFixedUpdate selects. SetHeight feeds the target and Reset
 * restores a fresh state. SetEndGame starts a sequence that drags the target down, recenters and
 * zooms out until the camera falls below endStopHeight and the level is reset.
 */
using UnityEngine;

public class VerticalFollow : MonoBehaviour 
{
	[HideInInspector]
	public Transform transform;
	public Camera camera;

	public float height { get; protected set; }
	private float smoothDampTime;
	[HideInInspector]
	public Vector3 cameraOffset;
	public bool useFixedUpdate;
	
	private Vector3 _smoothDampVelocity = Vector3.zero;
	private float highestHeight = 0f;
	private float xOffset = 0f;
	private Vector3 targetPos;
	
	private bool endGame = false;
	public float endGameTimer { get; protected set; }
	private float endZoomAmount = 10f;
	private float orthoSize;
	[HideInInspector]
	public float endStopHeight;
	
	private void Awake()
	{
		transform = gameObject.transform;
		camera = GetComponent<Camera>();
		camera.orthographicSize = orthoSize;
	}
	
	public void SetOrthoSize( float size )
	{
		camera.orthographicSize = orthoSize = size;
	}
	
	public void Reset( float yOffset, float orthoSize )
	{
		height = highestHeight = 0f;
		camera.orthographicSize = this.orthoSize = orthoSize;
		cameraOffset.y = yOffset;
		xOffset = 0f;
		_smoothDampVelocity = Vector3.zero;
		endGame = false;
	}
	
	private void LateUpdate()
	{
		if (!useFixedUpdate)
			updateCameraPosition(Time.deltaTime);
	}
	
	private void FixedUpdate()
	{
		if (useFixedUpdate)
			updateCameraPosition(Time.fixedDeltaTime);
	}
	
	private void updateCameraPosition (float dt)
	{
		if (endGame)
		{
			if (endGameTimer < 0.25f)
				endGameTimer += dt;
			else
				endGameTimer += dt * endGameTimer;
			height -= endGameTimer * 2f;
			if (transform.localPosition.y < endStopHeight)
				LevelManager.ResetLevel();

			
			xOffset = Mathf.MoveTowards(xOffset, 0f, endGameTimer);
			
			camera.orthographicSize = Mathf.MoveTowards(camera.orthographicSize, orthoSize + endZoomAmount, endGameTimer * 0.25f);
		}

		
		targetPos = cameraOffset + Vector3.up * height + Vector3.right * (xOffset * 0.5f);
		transform.localPosition = Vector3.SmoothDamp( transform.localPosition, targetPos, ref _smoothDampVelocity, dt);
	}
	
	public void SetHeight(float y, float xOffset)
	{

		if (y < 0)
			y = 0f;
		
		// Once the recorded highest height reaches 10, targets at or below 10 are ignored.
		// highestHeight lags one call behind, because it takes the previous height before that
		// height is overwritten.
		if( highestHeight < 10f || y > 10f )
		{
			if( height > highestHeight )
			{
				highestHeight = height;	
			}		
			
			this.height = y;
		}
		

		this.xOffset = xOffset;
	}

	public void SetEndGame()
	{
		endGame = true;
		endGameTimer = 0f;
	}

}

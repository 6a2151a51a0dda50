/*
 * Moves a bar to a highscore height. Init places it instantly and hides it at zero, while
 * SetNewHeight starts a one-second eased move that Update plays out.
 */
using UnityEngine;

public class HighscoreBar : BaseEntity 
{
    [SerializeField]
    private AnimationCurve moveCurve;
	
    private Vector3 startHeight;
    private Vector3 targetHeight;
	
    private float moveTimer;
	
    protected override void Awake()
    {
        base.Awake();
		
        startHeight = targetHeight = transform.localPosition;
        Init(0f);
    }
	
    public void Init(float height)
    {
        startHeight.y = targetHeight.y = height;
        transform.localPosition = startHeight;
		
        gameObject.SetActive(height > 0f);
    }
	
    private void Update()
    {
        if( moveTimer > 0f )
        {
            moveTimer -= Time.deltaTime;
            // The curve is sampled with the time left, from 1 down to 0, and its value is the
            // fraction of the way from start to target.
            transform.localPosition = Vector3.Lerp(startHeight, targetHeight, moveCurve.Evaluate(moveTimer));
			
            if( moveTimer <= 0f )
            {
                transform.localPosition = targetHeight;
            }
        }
    }
	
    public void SetNewHeight( float height, bool overrideLower )
    {
        // Without overrideLower the bar only moves up, starting from wherever it is now, even
        // mid-move.
        if( overrideLower || height > transform.localPosition.y )
        {
            startHeight.y = transform.localPosition.y;
            targetHeight.y = height;
            moveTimer = 1f;
			
            gameObject.SetActive(true);
        }
    }
}

/*
 * Fades a material between a blocked, passable and end-of-level color, and reports through static
 * calls on the single instance whether the level edge blocks. SetBlocked and SetEndLevel take the
 * current color as the start of a fade and restart the timer. Update lerps toward the target, and
 * IsBlocking reports true only once a fade into the blocked state has finished.
 */
using UnityEngine;

public class LevelEdge : MonoSingleton<LevelEdge>
{
    [SerializeField]
    private GameObject leftEdge;
    [SerializeField]
    private GameObject rightEdge;
	
    [SerializeField]
    private Material m;
    [SerializeField]
    private Color blockedColor;
    [SerializeField]
    private Color passableColor;
    [SerializeField]
    private Color endLevelColor;
    [SerializeField]
    private float changeTime = 0.125f;
	
    private bool blocked;
    private float changeTimer;
    private Color nextColor;
    private Color lastColor;
	
    protected override void Awake()
    {
        base.Awake();
		
        SetBlocked(true);
    }
	
    private void Update()
    {
        if( changeTimer > 0f )
        {
            changeTimer -= Time.deltaTime;
			
            // changeTimer / changeTime falls from 1 to 0, so the color moves from lastColor to
            // nextColor. With a changeTime of 0.125, the color is halfway after 0.0625 seconds.
            m.color = Color.Lerp( nextColor, lastColor, changeTimer / changeTime );
        }
    }
	
    public static void SetBlocked(bool blocked)
    {
        if( Instance.blocked == blocked )
        {
            return;
        }
		
        Instance.blocked = blocked;
        Instance.lastColor = Instance.m.color;
        Instance.nextColor = blocked ? Instance.blockedColor : Instance.passableColor;
        Instance.changeTimer = Instance.changeTime;
    }
	
    public static void SetEndLevel()
    {
        // Unlike SetBlocked, this call always restarts the fade, even if the end color is already
        // showing.
        Instance.blocked = false;
        Instance.lastColor = Instance.m.color;
        Instance.nextColor = Instance.endLevelColor;
        Instance.changeTimer = Instance.changeTime;
    }
	
    public static bool IsBlocking()
    {
        return Instance.blocked && Instance.changeTimer <= 0f;
    }
	
    private void OnDestroy()
    {
        m.color = Color.white;
		
        enabled = false; 
    }

    public static void SetEdgeCollider(bool leftEdge, bool active)
    {
        if (leftEdge)
            Instance.leftEdge.collider.enabled = active;
        else
            Instance.rightEdge.collider.enabled = active;
    }
}

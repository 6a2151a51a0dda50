/*
 * Watches for a mouse or touch release in the lower half of the screen. At most once every two
 * seconds of real time, it replays the under-bar scale tween, rewinds its alpha tween, plays the
 * end-level whoosh and disables end-level input.
 */
using UnityEngine;

public class ReplayHack : MonoBehaviour
{
    public TweenScale barUnderTweenScale;
    public TweenAlpha barUnderTweenAlpha;
    public EndLevelMenu EndLevelMenuObject;

    private float timeSinceLastClick;

    void Start()
    {
    
    }

    void Update()
    {
        if(Input.GetMouseButtonUp(0))
        { 
            // realtimeSinceStartup ignores timeScale, so the two-second gap holds even while the
            // game is paused. Because timeSinceLastClick starts at 0, the first click also needs
            // more than 2 s since startup.
            if(Input.mousePosition.y < Screen.height/2 && Time.realtimeSinceStartup - timeSinceLastClick > 2f)
            {
                timeSinceLastClick = Time.realtimeSinceStartup;
                HandleClick();
            }
      
        }
    }

    public void HandleClick()
    {
        barUnderTweenScale.ResetToBeginning();
        barUnderTweenScale.PlayForward();
        barUnderTweenAlpha.ResetToBeginning();
        EndLevelMenuObject.PlayWhoosh();
        EndLevelMenuObject.DisableInput();
    }
}

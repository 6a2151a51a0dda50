/*
 * Draws a dotted trail by scrolling the first trail's texture a little further on each frame while
 * the game is not paused.
 */
using UnityEngine;

public class DottedTrail : TrailManager
{
    private float timer = 0f;

    private Vector2 tiling = new Vector2();

    public override void ResetColors()
    {
        base.ResetColors();

        timer = 0f;
    }

    protected override void Update()
    {
        if (!Paused)
        {
            timer += Time.deltaTime;
            // Scale and the negated offset grow together; after 0.5 seconds they are 16 and -16 on
            // x.
            tiling.x = timer * 32f;

            trails[0].material.mainTextureScale = tiling;
            trails[0].material.mainTextureOffset = -tiling;
        }
    }
}

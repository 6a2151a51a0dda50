/*
 * Controls the menu moon singleton: it shows and hides itself with a zoom animation, keeps its
 * sprite's rotation matched to its own, and fills its trail manager with colours.
 */
using UnityEngine;

public class UIMoon : MonoSingleton<UIMoon> {

    Animator animator;
    SpriteRenderer renderer;
    TrailManager trails;

    private void Start()
    {
        animator = GetComponent<Animator>();

        renderer = GetComponentInChildren<SpriteRenderer>();
        trails = GetComponentInChildren<TrailManager>();
        // Pushes three fixed colours into the trail, each with blend 0, the value GrappleMoon's
        // blend reaches when a drain finishes.
        if(trails != null)
        {
            trails.SetNewColor(new Color(0.996f, 0.2f, 0.6f, 1));
            trails.SetColorBlend(0);
            trails.SetNewColor(new Color(0.196f, 0.796f, 0.992f, 1));
            trails.SetColorBlend(0);
            trails.SetNewColor(new Color(0.996f, 0.796f, 0.0f, 1));
            trails.SetColorBlend(0);
        }
    }

    private void Update()
    {       
        // Copies the root's rotation onto the sprite each frame.
        renderer.transform.rotation = transform.rotation;
    }

    public void Play()
    {
        // Does nothing if the moon is already active, so the zoom is not restarted.
        if (gameObject.activeSelf)
            return;

        gameObject.SetActive(true);
        animator.Play("Zoom");
    }

    // The menu moon takes the selected theme's sprite and trail colours
    public void SetTrailTheme()
    {
        ThemeAsset theme = CustomisationManager.ThemeAssets;
        renderer.sprite = theme.MenuMoonSprite;

        if (trails != null)
        {
            // Existing colours are reset before the theme's start colours are pushed in order.
            trails.ResetColors();
            foreach (Color c in theme.TrailStartColors)
            {
                trails.SetNewColor(c);
                trails.SetColorBlend(0);
            }
        }
    }

    public void Stop()
    {
        gameObject.SetActive(false);
    }
}

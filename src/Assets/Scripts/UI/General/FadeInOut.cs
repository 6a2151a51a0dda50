/*
 * Fades a set of UI widgets' alpha between 0 and maxAlpha. Fade starts a fade at once, while
 * FadeAfter stores a direction and a delay that Update counts down before calling Fade. Each
 * frame, Update moves every widget and stops the fade once the first widget reaches its target.
 */
using UnityEngine;

public class FadeInOut : MonoBehaviour
{
    [SerializeField]
    private bool initiallyVisible = true;
    [SerializeField]
    private UIWidget[] widgets;
    [SerializeField]
    private float fadeSpeed = 1f;
    [SerializeField]
    private float maxAlpha = 1f;

    private bool fadeIn = false;
    private bool fading = false;
    private float timer = 0f;
    private bool toFade = false;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].alpha = initiallyVisible ? maxAlpha : 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (fading)
        {
            if (widgets.Length == 0)
            {
                fading = false;
                return;
            }

            for (int i = 0; i < widgets.Length; i++)
            {
                // The rate is maxAlpha / fadeSpeed per second, so a full fade takes fadeSpeed
                // seconds; with a fadeSpeed of 2 and a maxAlpha of 1, that is 0.5 per second.
                widgets[i].alpha = Mathf.Clamp(widgets[i].alpha + (maxAlpha / fadeSpeed) * (fadeIn ? 1 : -1) * Time.deltaTime, 0f, maxAlpha);
            }

            // Clamping lands alpha exactly on a bound, so the equality test can end the fade.
            if (fadeIn && widgets[0].alpha == maxAlpha)
            {
                fading = false;
            }
            else if (!fadeIn && widgets[0].alpha == 0)
            {
                fading = false;
            }

        }

        if (timer > 0)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                Fade(toFade);
            }
        }
    }

    public void Fade(bool fadeIn)
    {
        this.fadeIn = fadeIn;
        fading = true;
    }

    public void FadeAfter(bool fadeIn, float waitTimer)
    {
        toFade = fadeIn;
        timer = waitTimer;
    }
}

/*
 * Holds a theme's visual and audio data: background and logo texture names, the menu moon sprite,
 * node sprites and colours, trail start colours and vocoder track names. Lock state and unlock
 * conditions come from CustomisationAsset. The values are set in the serialized inspector fields
 * and exposed through read-only getters.
 */
using UnityEngine;

[System.Serializable]
public class ThemeAsset : CustomisationAsset
{
    [SerializeField]
    private string bgTexture;
    [SerializeField]
    private string logoTexture;
    [SerializeField]
    private Sprite menuMoonSprite;
    [SerializeField]
    private Sprite[] nodeSprites;
    [SerializeField]
    private Sprite[] specialNodeSprites;
    [SerializeField]
    private Color[] nodeColors;
    [SerializeField]
    private Color[] trailStartColors;
    [SerializeField]
    private string vocoderAudioExtension;
    [SerializeField]
    private string[] vocoderAudioTracks;

    [SerializeField]
    private bool trailColorCanChange = true;

    public string BGTexture
    {
        get
        {
            return this.bgTexture;
        }
    }

    public string LogoTexture
    {
        get
        {
            return this.logoTexture;
        }
    }

    public Sprite MenuMoonSprite
    {
        get
        {
            return this.menuMoonSprite;
        }
    }

    public Sprite[] NodeSprites
    {
        get
        {
            // The getter returns the array itself, not a copy, so changing an element through it
            // changes the asset's data. The same holds for the other array getters.
            return this.nodeSprites;
        }
    }

    public Sprite[] SpecialNodeSprites
    {
        get
        {
            return this.specialNodeSprites;
        }
    }

    public Color[] NodeColors
    {
        get
        {
            return this.nodeColors;
        }
    }

    public Color[] TrailStartColors
    {
        get
        {
            return this.trailStartColors;
        }
    }

    public bool TrailColorCanChange
    {
        get
        {
            return this.trailColorCanChange;
        }
    }

    public string VocoderAudioExtension
    {
        get
        {
            return this.vocoderAudioExtension;
        }
    }

    public string[] VocoderAudioTracks
    {
        get
        {
            return this.vocoderAudioTracks;
        }
    }
}

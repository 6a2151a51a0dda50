/*
 * Wraps one AudioSource with clip loading from Resources, a linear volume fade, and a mute rule
 * tied to AudioController.AudioOn. Every volume change goes through the Volume setter, which
 * either applies the value or, when audio is off, mutes a looping source or stops a one-shot
 * source. Update advances any fade only while the source is playing.
 */
using UnityEngine;

public class AudioTrack : MonoBehaviour
{
    [SerializeField]
    private AudioSource source;

    private AudioClip clip;

    private float fadeDuration;
    private float fadeTarget;
    private float fadeStep;

    /// <summary>
    /// Stores the requested volume even while audio is off, so Volume reads back the value that was
    /// asked for.
    /// </summary>
    private float actualVolume;

    public AudioSource Source { get { return source; } }
    public string audioID { get { return clip.name; } }
    public bool IsPlaying { get { return source.isPlaying; } }

    public float Volume
    {
        get { return actualVolume; }
        set
        {
            actualVolume = value;
            if (AudioController.AudioOn)
            {
                source.volume = actualVolume;
            }
            else if (source.loop)
            {
                source.volume = 0f;
                fadeDuration = 0f;
            }
            else
            {
                source.Stop();
            }
        }
    }

    public bool Loop { get { return source.loop; } set { source.loop = value; } }

    private void Awake()
    {
        if (source == null)
        {
            source = GetComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Loads from Resources under "Audio/". For example, ("Theme", "Music") loads
    /// "Audio/Music/Theme", and an empty extension loads "Audio/Theme". The clip is renamed to
    /// trackName so audioID returns it, and playback is stopped.
    /// </summary>
    public void SetClip(string trackName, string extension)
    {
        string file = "Audio/";

        if (extension == string.Empty)
        {
            file += trackName;
        }
        else
        {
            file += extension + "/" + trackName;
        }

        clip = Resources.Load<AudioClip>(file);
        clip.name = trackName;
        source.clip = clip;
        source.Stop();
    }

    public void SetFade(float start, float end, float duration)
    {
        if (AudioController.AudioOn)
        {
            Volume = start;
            fadeDuration = duration;
            fadeTarget = end;
            // fadeStep is in volume per second. For example, a fade from 0 to 1 over 2 s gives 0.5
            // per second.
            fadeStep = (end - start) / duration;
        }
        else
        {
            fadeDuration = 0f;
            Volume = end;
        }
    }

    /// <summary>
    /// Play rewinds to 0, so SetRandomTime has effect only when called after Play.
    /// </summary>
    public void Play()
    {
        source.time = 0f;
        source.Play();
    }

    public void Stop()
    {
        fadeDuration = 0f;
        source.Stop();
    }

    private void Update()
    {
        if (source.isPlaying && fadeDuration > 0f)
        {
            fadeDuration -= Time.deltaTime;
            if (fadeDuration > 0f)
            {
                Volume += fadeStep * Time.deltaTime;
            }
            else
            {
                // The last frame snaps to the exact target. A fade that ends at 0 also stops the
                // source.
                Volume = fadeTarget;
                if (fadeTarget == 0f && actualVolume == 0f)
                {
                    Stop();
                }
            }
        }
    }

    public void SetRandomTime()
    {
        source.time = Random.Range(0f, clip.length);
    }
}

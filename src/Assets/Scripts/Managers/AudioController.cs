/*
 * Keeps one AudioTrack per sound id, made on first use on its own GameObject that is kept across
 * scene loads. One track at a time is the music: PlayMusic stops the previous one and loops the
 * new one, and StopMusic fades or stops it and drops it. SetGlobalVolume sets the listener volume
 * and AudioOn, which Play checks.
 */
using System.Collections.Generic;
using UnityEngine;

// Plays the game's sounds and music by id, one AudioTrack for each
public static class AudioController
{
    public static bool AudioOn { get; private set; }

    private static Dictionary<string, AudioTrack> tracks = new Dictionary<string, AudioTrack>();
    private static AudioTrack music;

    static AudioController()
    {
        AudioOn = true;
    }

    private static AudioTrack GetTrack(string id)
    {
        AudioTrack track;
        // A track that was destroyed compares equal to null in Unity, so it is made again.
        if (!tracks.TryGetValue(id, out track) || track == null)
        {
            GameObject go = new GameObject("Audio " + id, typeof(AudioSource));
            Object.DontDestroyOnLoad(go);
            track = go.AddComponent<AudioTrack>();
            track.SetClip(id, string.Empty);
            tracks[id] = track;
        }
        return track;
    }

    public static void Play(string id, float volume = 1f)
    {
        AudioTrack track = GetTrack(id);
        // Sounds and music share tracks by id, so Play turns looping off again.
        track.Loop = false;
        track.Volume = volume;
        // With audio off, the loop and volume are still set but nothing starts.
        if (AudioOn)
        {
            track.Play();
        }
    }

    public static void Stop(string id)
    {
        AudioTrack track;
        if (tracks.TryGetValue(id, out track) && track != null)
        {
            track.Stop();
        }
    }

    public static void PlayMusic(string id, float volume = 1f, float fade = 0f)
    {
        AudioTrack track = GetTrack(id);
        // Asking again for the music already playing doesn't stop it.
        if (music != null && music != track)
        {
            music.Stop();
        }
        music = track;
        music.Loop = true;
        music.Play();

        if (fade > 0f)
        {
            // Fades in from silence to volume over fade seconds.
            music.SetFade(0f, volume, fade);
        }
        else
        {
            music.Volume = volume;
        }
    }

    public static void StopMusic(float fade)
    {
        if (music == null)
        {
            return;
        }

        if (fade > 0f)
        {
            music.SetFade(music.Volume, 0f, fade);
        }
        else
        {
            music.Stop();
        }
        // Dropped at once, so GetCurrentMusic returns null while the old track is still fading.
        music = null;
    }

    public static AudioTrack GetCurrentMusic()
    {
        return music;
    }

    public static void SetGlobalVolume(float volume)
    {
        // Any volume above zero counts as on: 0.3 turns AudioOn on.
        AudioOn = volume > 0f;
        AudioListener.volume = volume;

        foreach (AudioTrack track in tracks.Values)
        {
            if (track != null && track.Loop)
            {
                track.Volume = track.Volume;
            }
        }
    }
}

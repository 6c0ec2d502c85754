// Stand-in for the Audio Toolkit plug-in (AudioController, AudioObject): a sound device that plays
// nothing but keeps track, by audio id, of what is playing. The music track plays until it is
// stopped or replaced; a sound counts as playing until it is stopped. Fade-outs are not modelled:
// a stopped sound stops at once.
using System.Collections.Generic;
using UnityEngine;

/// <summary>One playing sound as the toolkit hands it back.</summary>
public class AudioObject
{
    public string audioID;
    public float volume = 1f;
    public float pitch = 1f;
    public Vector3 position;
    public Transform parent;

    internal AudioObject(string id, float volume) { audioID = id; this.volume = volume; }
}

public static class AudioController
{
    static readonly Dictionary<string, AudioObject> sounds = new Dictionary<string, AudioObject>();
    static AudioObject music;

    public static AudioObject PlayMusic(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f) =>
        music = new AudioObject(audioID, volume);

    public static AudioObject Play(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f) =>
        sounds[audioID] = new AudioObject(audioID, volume);

    public static AudioObject Play(string audioID, Vector3 worldPosition, Transform parentObj, float volume = 1f, float delay = 0f, float startTime = 0f)
    {
        AudioObject o = Play(audioID, volume, delay, startTime);
        o.position = worldPosition;
        o.parent = parentObj;
        return o;
    }

    public static bool IsPlaying(string audioID) => sounds.ContainsKey(audioID) || music?.audioID == audioID;

    public static bool Stop(string audioID, float fadeOut = 0f)
    {
        bool was = IsPlaying(audioID);
        sounds.Remove(audioID);
        if (music?.audioID == audioID) music = null;
        return was;
    }

    public static void StopAll(float fadeOut = 0f)
    {
        sounds.Clear();
        music = null;
    }

    public static bool StopMusic(float fadeOut = 0f)
    {
        bool was = music != null;
        music = null;
        return was;
    }
}

using UnityEngine;

/// <summary>
/// One entry of a sound list: its id, clip name and how it plays. The clip is loaded from Resources
/// by name the first time it is asked for, and kept.
/// </summary>
public class SoundProp
{
    public int id;
    public string name;
    public int priority;
    public bool loop;
    public SndType type;
    public int volume;
    public float duration;
    public float minDistance;
    public float maxDistance;
    public bool preload;

    private AudioClip clip;

    public SoundProp(int id, string name, int priority, bool loop, SndType type, int volume, float duration, float minDistance, float maxDistance, bool preload)
    {
        this.id = id;
        this.name = name;
        this.priority = priority;
        this.loop = loop;
        this.type = type;
        this.volume = volume;
        this.duration = duration;
        this.minDistance = minDistance;
        this.maxDistance = maxDistance;
        this.preload = preload;
    }

    public AudioClip GetAudioClip()
    {
        // An entry without a name has no clip.
        if (clip == null && !string.IsNullOrEmpty(name))
        {
            clip = Resources.Load(name, typeof(AudioClip)) as AudioClip;
        }
        return clip;
    }
}

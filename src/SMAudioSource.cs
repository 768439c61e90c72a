using UnityEngine;

/// <summary>
/// A sound placed on a scene object: it plays through the SoundManager's effects channels from Start
/// and on each later enable, following the object, and stops when the object is disabled.
/// </summary>
public abstract class SMAudioSource : MonoBehaviour
{
    private SoundChannel channel;
    private SoundProp playing;
    private bool started;

    protected abstract int getSndIdInt();

    // The sound lists fill in their Start, so the first play waits for Start rather than OnEnable.
    protected void Start()
    {
        started = true;
        Play();
    }

    protected void OnEnable()
    {
        if (started)
        {
            Play();
        }
    }

    protected void OnDisable()
    {
        // The channel may have been handed to another sound meanwhile; only this sound is stopped.
        if (channel != null && playing != null && channel.PlayingSoundProp == playing)
        {
            channel.Stop();
        }
        channel = null;
        playing = null;
    }

    private void Play()
    {
        channel = MonoBehaviorSingleton<SoundManager>.Instance.PlayFx(getSndIdInt(), transform);
        playing = channel != null ? channel.PlayingSoundProp : null;
    }
}

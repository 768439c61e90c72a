/*
 * Owns a fixed set of SoundChannel objects, each on its own child GameObject with an AudioSource,
 * and routes play, stop, pause, fade and volume requests to them. The Play overloads pick a
 * channel through GetFreeChannel, which prefers an idle channel and otherwise takes over a
 * reusable one playing a sound of lower or equal priority. The paused flag set by PauseAll makes
 * every Play return null until ResumeAll is called. Update must run each frame so that channels
 * can advance intros, loops and fades.
 */
using UnityEngine;

public class SoundGroup
{
    private SoundChannel[] _channels;
    private bool paused;
    /// <summary>
    /// Group volume, pushed to every channel by the Volume setter; each channel multiplies it by
    /// the playing sound's own volume percentage.
    /// </summary>
    private float volume = 1f;

    public SoundGroup(GameObject go, int channelsCount)
    {
        _channels = new SoundChannel[channelsCount];
        for (int i = 0; i < channelsCount; i++)
        {
            // Each channel gets a child object named by its index, so a channelsCount of 4 gives
            // Channel 0 to Channel 3 under go.
            GameObject c = new GameObject("Channel "+i);
            c.transform.parent = go.transform;
            _channels[i] = new SoundChannel(c.AddComponent<AudioSource>());
        }
    }

    public SoundChannel[] GetChannels()
    {
        return _channels;
    }

    public float Volume
    {
        get
        {
            return volume;
        }
        set
        {
            volume = value;
            for (int i = 0; i < _channels.Length; i++)
            {
                _channels[i].Volume = volume;
            }
        }
    }

    public void Update()
    {
        for (int i = 0; i < _channels.Length; i++)
        {
            _channels[i].Update();
        }
    }

    /// <summary>
    /// Plays intro and, if loop is non-null, lets the channel switch to loop when the intro ends;
    /// the final true makes the channel follow the main camera.
    /// </summary>
    public SoundChannel Play(SoundProp intro, SoundProp loop, float introOffset, SoundManagerCallback introFinishedCallback)
    {
        if (intro == null || paused)
            return null;

        SoundChannel c = GetFreeChannel(intro);

        if (c != null)
            c.Play(intro, loop, introOffset, introFinishedCallback, Vector3.zero, null, true);

        return c;
    }

    public SoundChannel Play(SoundProp sound)
    {
        if (sound == null || paused)
            return null;

        SoundChannel c = GetFreeChannel(sound);

        if (c != null)
            c.Play(sound, null, 0f, null, Vector3.zero, null, true);

        return c;
    }
    
    /// <summary>
    /// Plays at a fixed world position instead of following the camera.
    /// </summary>
    public SoundChannel Play(SoundProp sound, Vector3 position)
    {
        if (sound == null || paused)
            return null;

        SoundChannel c = GetFreeChannel(sound);

        if (c != null)
            c.Play(sound, null, 0f, null, position, null, false);

        return c;
    }

    public SoundChannel Play(SoundProp sound, Transform transformToFollow)
    {
        if (sound == null || paused)
            return null;

        SoundChannel c = GetFreeChannel(sound);

        if (c != null)
            c.Play(sound, null, 0f, null, Vector3.zero, transformToFollow, false);

        return c;
    }

    /// <summary>
    /// Compares SoundProp references, so it stops every channel whose current prop is this exact
    /// object, whether that prop is an intro or a loop.
    /// </summary>
    public void Stop(SoundProp sound)
    {
        if (sound == null)
            return;

        for (int i = 0; i < _channels.Length; i++)
        {
            if (_channels[i].PlayingSoundProp == sound)
            {
                _channels[i].Stop();
            }
        }
    }

    public void StopAll()
    {
        for (int i = 0; i < _channels.Length; i++)
        {
            _channels[i].Stop();
        }
    }

    public void PauseAll()
    {
        paused = true;

        for (int i = 0; i < _channels.Length; i++)
        {
            _channels[i].Pause();
        }
    }

    public void ResumeAll()
    {
        paused = false;

        for (int i = 0; i < _channels.Length; i++)
        {
            _channels[i].Resume();
        }
    }

    public void FadeOutAll(float time)
    {
        for (int i = 0; i < _channels.Length; i++)
        {
            _channels[i].FadeOut(time);
        }
    }

    /// <summary>
    /// Any channel that is not idle counts, including paused and fading ones.
    /// </summary>
    public bool IsPlaying()
    {
        for (int i = 0; i < _channels.Length; i++)
        {
            if (!_channels[i].Available)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsPlayingSound(SoundProp sound)
    {
        if (sound == null)
            return false;

        for (int i = 0; i < _channels.Length; i++)
        {
            if (_channels[i].PlayingSoundProp == sound)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only channels in the Playing mode qualify; paused or fading channels are skipped.
    /// </summary>
    public SoundChannel GetFirstPlayingChannel()
    {
        for (int i = 0; i < _channels.Length; i++)
        {
            if (_channels[i].IsPlaying)
            {
                return _channels[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Searches in three passes. The first pass takes the first idle channel. If there is none, the
    /// second pass takes the first reusable channel whose sound has strictly lower priority,
    /// stopping it before returning it. Failing that, the third pass takes the first reusable
    /// channel with equal priority. For example, a PRI_HIGH (1) request against channels playing
    /// priorities 0 and 1 takes the channel at 0. Returns null when no channel qualifies, and the
    /// caller then plays nothing.
    /// </summary>
    private SoundChannel GetFreeChannel(SoundProp sp)
    {
        for (int i = 0; i < _channels.Length; i++)
        {
            if (_channels[i].Available)
            {
                return _channels[i];
            }
        }

        //No free channel available, look for one we can reuse
        for (int i = 0; i < _channels.Length; i++)
        {
            if (sp.priority > _channels[i].PlayingSoundProp.priority && _channels[i].CanBeReused)
            {
                Debug.Log("Returning a used channel");
                _channels[i].Stop();
                return _channels[i];
            }
        }

        for (int i = 0; i < _channels.Length; i++)
        {
            if (sp.priority == _channels[i].PlayingSoundProp.priority && _channels[i].CanBeReused)
            {
                Debug.Log("Returning a used channel2");
                _channels[i].Stop();
                return _channels[i];
            }
        }
        return null;
    }

    public void Clear()
    {
        StopAll();
    }
}

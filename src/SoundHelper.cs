/*
 * Defines SoundChannel, a mode machine that wraps one AudioSource and plays an optional intro
 * followed by an optional loop, with pause, resume and timed fades. Play moves a channel from Idle
 * to Playing. The fade calls move it between Playing, FadingIn and FadingOut, and Pause and Resume
 * move it to Paused and back. Stop returns it to Idle and clears its references. The owner must
 * call Update each frame; Update tracks the followed transform, switches from intro to loop,
 * detects the clip's end and advances fades in real time. The AudioSource volume is mostly set as
 * channel volume times the sound's volume over 100, so 0.5 with a sound at 80 gives 0.4.
 */
using UnityEngine;

public class FadeAudioSource
{
    public float targetVolume;
    public float initialVolume;
    public float fadeTime;
    public float initialTime;
    public float accumTime;
    public AudioSource audioSrc;
    public SoundManagerCallback fnCb;
    public bool stopOnFinish;
    public int channelIdx = -1;
}

public class SMAudioSourceGlobal : SMAudioSource
{
    public int sndId;

    protected override int getSndIdInt()
    {
        return sndId;
    }
}

public class SoundChannel
{
    private enum SoundChannelMode
    {
        Idle,
        Playing,
        Paused,
        FadingOut,
        FadingIn
    };

    private SoundChannelMode mode = SoundChannelMode.Idle;
    /// <summary>
    /// Mode saved by Pause so that Resume returns to Playing, FadingIn or FadingOut rather than
    /// always to Playing.
    /// </summary>
    private SoundChannelMode modePrevPause;

    private SoundProp intro;
    private SoundManagerCallback introFinishedCallback;
    /// <summary>
    /// False until UpdatePlaying sees the intro end; after that the loop, if any, plays and the
    /// intro checks are skipped.
    /// </summary>
    private bool introPlayed;
    private SoundProp loop;

    private SoundManagerCallback fadeCompleteCallback;
    private float fadeInitialTime;
    private float fadeDuration;

    /// <summary>
    /// Starts at 0, so a channel is silent until its group's Volume setter assigns a value.
    /// </summary>
    private float volume;

    private AudioSource audio;
    private Transform audioTransform;
    private SoundProp playingSoundProp;

    private Transform transformToFollow;

    public SoundChannel(AudioSource audio)
    {
        this.audio = audio;
        audioTransform = audio.transform;
        this.audio.playOnAwake = false;
        audio.enabled = false;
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
            // Only Playing and Paused apply the new volume at once; fading modes recompute
            // audio.volume every Update, and Idle has no playingSoundProp to scale by.
            if (mode == SoundChannelMode.Playing || mode == SoundChannelMode.Paused)
            {
                audio.volume = volume * (playingSoundProp.volume / 100f);
            }
        }
    }

    public float Pitch
    {
        get
        {
            return audio.pitch;
        }
        set
        {
            audio.pitch = value;
        }
    }

    public float Time
    {
        get
        {
            return audio.time;
        }
        set
        {
            audio.time = value;
        }
    }

    public bool IsPlaying
    {
        get
        {
            return mode == SoundChannelMode.Playing;
        }
    }

    public bool Available
    {
        get
        {
            return mode == SoundChannelMode.Idle;
        }
    }

    public bool CanBeReused
    {
        get
        {
            // A channel can be taken over only if it has no sound, or if its sound does not loop
            // and no intro or fade callback is pending, so a takeover by GetFreeChannel does not
            // drop a pending callback.
            return (playingSoundProp == null || (!playingSoundProp.loop && introFinishedCallback == null && fadeCompleteCallback == null));
        }
    }

    public SoundProp PlayingSoundProp
    {
        get
        {
            return playingSoundProp;
        }
    }

    public void Play(SoundProp intro, SoundProp loop, float introOffset, SoundManagerCallback introFinishedCallback, Vector3 position, Transform transformToFollow, bool followCamera)
    {
        // A missing clip leaves the channel in its previous mode without playing anything.
        if (intro == null || intro.GetAudioClip() == null)
        {
            return;
        }

        if (null == audio)
        {
            return;
        }

        this.loop = loop;

        if (followCamera && Camera.main)
        {
            transformToFollow = Camera.main.transform;
        }
        this.transformToFollow = transformToFollow;

        if (transformToFollow)
        {
            audioTransform.position = transformToFollow.position;
        }
        else
        {
            audioTransform.position = position;
        }

        this.intro = intro;
        if (introFinishedCallback != null)
            this.introFinishedCallback = introFinishedCallback;
        else this.introFinishedCallback = null;
        introPlayed = false;

        PlaySoundInternal(intro, introOffset);
        
        mode = SoundChannelMode.Playing;
    }

    public void Stop()
    {
        if (null == audio)
        {
            return;
        }

        // Disabling the AudioSource and clearing its clip frees the channel; pending callbacks are
        // dropped without being invoked.
        audio.Stop();
        audio.enabled = false;
        audio.clip = null;

        intro = null;
        loop = null;
        transformToFollow = null;
        playingSoundProp = null;
        introFinishedCallback = null;
        fadeCompleteCallback = null;

        mode = SoundChannelMode.Idle;
    }

    public void Pause()
    {
        if (null == audio)
        {
            return;
        }

        // Idle and already-paused channels are skipped, so modePrevPause is never overwritten with
        // Paused.
        if (mode == SoundChannelMode.Paused || mode == SoundChannelMode.Idle)
            return;

        modePrevPause = mode;
        audio.Pause();
        mode = SoundChannelMode.Paused;
    }

    public void Resume()
    {
        if (mode != SoundChannelMode.Paused)
            return;

        mode = modePrevPause;
        audio.Play();
    }

    public void FadeOut(float time)
    {
        FadeOut(time, null);
    }

    public void FadeOut(float time, SoundManagerCallback completeCallback)
    {
        if (mode == SoundChannelMode.Idle)
        {
            return;
        }

        if (null == audio)
        {
            return;
        }

        // The fade starts from the full scaled volume even if a fade-in was midway. Clearing
        // introFinishedCallback means the intro callback will not fire during the fade.
        audio.volume = volume * (playingSoundProp.volume / 100f);
        fadeDuration = time;
        fadeInitialTime = UnityEngine.Time.realtimeSinceStartup;
        fadeCompleteCallback = completeCallback;
        introFinishedCallback = null;

        mode = SoundChannelMode.FadingOut;
    }

    public void FadeIn(float time)
    {
        FadeIn(time, null);
    }

    public void FadeIn(float time, SoundManagerCallback completeCallback)
    {
        if (mode == SoundChannelMode.Idle)
        {
            return;
        }

        if (null == audio)
        {
            return;
        }

        audio.volume = 0f;
        fadeDuration = time;
        fadeInitialTime = UnityEngine.Time.realtimeSinceStartup;
        fadeCompleteCallback = completeCallback;
        mode = SoundChannelMode.FadingIn;
    }

    public void Update()
    {
        if (mode == SoundChannelMode.Idle)
        {
            return;
        }

        switch (mode)
        {
            case SoundChannelMode.Playing:
                UpdatePlaying();
                break;
            case SoundChannelMode.FadingOut:
                UpdateFadingOut();
                break;
            case SoundChannelMode.FadingIn:
                UpdateFadingIn();
                break;
            default:
                break;
        }
    }

    private bool UpdatePlaying()
    {
        bool stop = false;

        if (transformToFollow)
        {
            audioTransform.position = transformToFollow.position;
        }
        if (!introPlayed)
        {
            // The intro ends either when a non-zero duration is reached, which cuts the clip
            // short, or when the AudioSource stops on its own. For example, a duration of 2.5
            // switches to the loop once audio.time reaches 2.5 s.
            if ((intro.duration != 0f && audio.time >= intro.duration) || !audio.isPlaying)
            {
                introPlayed = true;
                
                // The callback is taken and cleared before switching or stopping, because Stop
                // would clear it; this makes it fire only once.
                SoundManagerCallback cb = introFinishedCallback;
                introFinishedCallback = null;
                
                if (loop != null)
                {
                    PlaySoundInternal(loop, 0f);
                }
                else
                {
                    Stop();
                    stop = true;
                }

                if (cb != null)
                {
                    cb();
                }
            }
        }
        if (!audio.isPlaying)
        {
            Stop();
            stop = true;
        }

        // True when the channel was stopped during this step, which tells the fade steps that
        // the channel is already idle.
        return stop;
    }

    private void UpdateFadingOut()
    {
        if (UpdatePlaying())
        {
            return;
        }

        float elapsed = UnityEngine.Time.realtimeSinceStartup - fadeInitialTime;

        if (elapsed < fadeDuration)
        {
            // Example: volume 1, sound volume 50, fade of 2 s and 0.5 s elapsed gives Lerp(1, 0,
            // 0.25) = 0.75, times 0.5, so 0.375.
            audio.volume = Mathf.Lerp(volume, 0f, elapsed / fadeDuration) * (playingSoundProp.volume / 100f);
        }
        else
        {
            audio.volume = 0f;
            // The callback is saved before Stop clears it and is invoked afterwards, so it may
            // start a new sound on this channel.
            SoundManagerCallback cb = fadeCompleteCallback;
            fadeCompleteCallback = null;
            Stop();
            if (cb != null)
            {
                cb();
            }
        }
    }

    private void UpdateFadingIn()
    {
        if (UpdatePlaying())
        {
            return;
        }

        float elapsed = UnityEngine.Time.realtimeSinceStartup - fadeInitialTime;

        // A fade time of 0 finishes on the first Update without dividing by zero, since elapsed is
        // never below 0.
        if (elapsed < fadeDuration)
        {
            audio.volume = Mathf.Lerp(0f, volume, elapsed / fadeDuration) * (playingSoundProp.volume /100f);
        }
        else
        {
            audio.volume = volume * (playingSoundProp.volume / 100f);
            mode = SoundChannelMode.Playing;
            SoundManagerCallback cb = fadeCompleteCallback;
            fadeCompleteCallback = null;

            if (cb != null)
            {
                cb();
            }
        }
    }

    private void PlaySoundInternal(SoundProp sp, float offset)
    {
        playingSoundProp = sp;

        if (audio.enabled)
        {
            audio.Stop();
        }
        else
        {
            audio.enabled = true;
        }

        audio.clip = sp.GetAudioClip();
        audio.loop = sp.loop;
        audio.volume = volume * (sp.volume / 100f);
        audio.pitch = 1f;
        // Doppler is turned off and pitch is reset to 1 on every play, overriding any Pitch set
        // earlier.
        audio.dopplerLevel = 0f;
        audio.minDistance = sp.minDistance;
        audio.maxDistance = sp.maxDistance;

        // An offset at or past the clip length starts from 0; for a 3 s clip, an offset of 4 plays
        // from the start.
        if (offset < audio.clip.length)
        {
            audio.time = offset;
        }
        else
        {
            audio.time = 0f;
        }

        audio.Play();
    }
}

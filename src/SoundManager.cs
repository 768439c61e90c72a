/*
 * Scene-level entry point for audio. It creates three SoundGroup objects for music, effects and
 * interface sounds, gathers the SoundList components on its object, and turns integer sound ids
 * into SoundProp entries. An id is split into a list slot, the id divided by 1000, and an entry
 * inside that list, the id modulo 1000. Volumes live in ConfigParams, and each group's volume is
 * its category volume times the master volume, with interface sounds following the effects volume.
 * Update forwards to every group each frame, and most public methods return early once Destroyed
 * is set.
 */
using UnityEngine;

public class SoundManager : MonoBehaviorSingleton<SoundManager>
{
    /// <summary>
    /// Channel counts per group; at most this many sounds of a category play at once, and beyond
    /// that GetFreeChannel takes over a channel or drops the request.
    /// </summary>
    private const int GUI_CHANNELS = 2;
    private const int MUSIC_CHANNELS = 4;
    private const int FX_CHANNELS = 16;

    private SoundGroup fxGroup;
    private SoundGroup musicGroup;
    private SoundGroup guiGroup;
    
    private SoundList[] _soundLists;

    protected override void Initialize()
    {		
        MonoBehaviorSingleton<SoundManager>.setToNullAfterDestroy = false;
        
        _soundLists = GetSoundList();

        musicGroup = CreateGroup("Music", MUSIC_CHANNELS);
        fxGroup = CreateGroup("FX", FX_CHANNELS);
        guiGroup = CreateGroup("GUI", GUI_CHANNELS);

        // The groups must exist before these setters run, because each setter writes to them.
        // Unless Destroyed is set, the setters already push group volumes, which the next three
        // lines then set again directly.
        MasterVolume = ConfigParams.Instance.masterVolume;
        MusicVolume = ConfigParams.Instance.musicVolume;
        FxVolume = ConfigParams.Instance.fxVolume;

        musicGroup.Volume = ConfigParams.Instance.musicVolume * ConfigParams.Instance.masterVolume;
        fxGroup.Volume = ConfigParams.Instance.fxVolume * ConfigParams.Instance.masterVolume;
        guiGroup.Volume = ConfigParams.Instance.fxVolume * ConfigParams.Instance.masterVolume;
    }

    public SoundGroup GetFXGroup()
    {
        return fxGroup;
    }

    public SoundGroup GetMusicGroup()
    {
        return musicGroup;
    }

    public SoundGroup GetGUIGroup()
    {
        return guiGroup;
    }

    private SoundGroup CreateGroup(string id, int channels)
    {
        GameObject go = new GameObject (id);
        go.transform.parent = gameObject.transform;
        return new SoundGroup(go, channels);
    }

    /// <summary>
    /// Clear stops every channel of each group before the references are dropped, and nulling
    /// _soundLists makes GetSoundProp return null.
    /// </summary>
    protected override void Destroy()
    {
        if (fxGroup != null)
        {
            fxGroup.Clear();
            fxGroup = null;
        }

        if (musicGroup != null)
        {
            musicGroup.Clear();
            musicGroup = null;
        }

        if (guiGroup != null)
        {
            guiGroup.Clear();
            guiGroup = null;
        }
        
        _soundLists = null;
    }

    public void Update()
    {
        if (Destroyed) return;
        
        fxGroup.Update();
        musicGroup.Update();
        guiGroup.Update();
    }

    public float MasterVolume
    {
        get
        {
            return ConfigParams.Instance.masterVolume;
        }
        set
        {
            ConfigParams.Instance.masterVolume = value;
            if (Destroyed) return;

            // Example: master 0.8 with music 0.5 and fx 1 gives music 0.4 and both fx and GUI 0.8.
            musicGroup.Volume = ConfigParams.Instance.musicVolume * value;
            fxGroup.Volume = ConfigParams.Instance.fxVolume * value;
            guiGroup.Volume = ConfigParams.Instance.fxVolume * value;
        }
    }

    public float MusicVolume
    {
        get
        {
            return ConfigParams.Instance.musicVolume;
        }
        set
        {
            ConfigParams.Instance.musicVolume = value;
            if (Destroyed) return;

            musicGroup.Volume = value * MasterVolume;
        }
    }

    public float FxVolume
    {
        get
        {
            return ConfigParams.Instance.fxVolume;
        }
        set
        {
            ConfigParams.Instance.fxVolume = value;
            if (Destroyed) return;

            fxGroup.Volume = value * MasterVolume;
            guiGroup.Volume = value * MasterVolume;
        }
    }

    private SoundProp GetSoundProp(int sndId)
    {
        if (sndId < 0)
            return null;
 
        if(_soundLists == null)
            return null;

        // The floor of id / 1000 picks the list, so 2005 goes to slot 2 and entry 5; negative ids
        // are already rejected above.
        int listIdx = (int)System.Math.Floor(sndId / 1000f);
        if (listIdx < _soundLists.Length && _soundLists[listIdx] != null)
            return _soundLists[listIdx].GetSoundProp(sndId);
        else return null;
    }

    public SoundChannel PlayMusic(int musicId, float musicOffset = 0f, SoundManagerCallback introFinishedCallback = null)
    {
        if (Destroyed) return null;
        // A loop id of -1 makes GetSoundProp return null, so the music plays once with no loop.
        return PlayMusic(musicId, -1, musicOffset, introFinishedCallback);
    }

    public SoundChannel PlayMusic(int introId, int loopId, float introOffset = 0f, SoundManagerCallback introFinishedCallback = null)
    {
        if (Destroyed) return null;
        // A null intro from an unknown id makes the group return null and play nothing.
        return musicGroup.Play(GetSoundProp(introId), GetSoundProp(loopId), introOffset, introFinishedCallback);
    }

    public void StopMusic()
    {
        if (Destroyed) return;
        musicGroup.StopAll();
    }

    public bool IsPlayingMusic()
    {
        if (Destroyed) return false;
        return musicGroup.IsPlaying();
    }

    public SoundChannel GetPlayingChannelMusic()
    {
        if (Destroyed) return null;
        return musicGroup.GetFirstPlayingChannel();
    }

    public void FadeOutMusic(float time)
    {
        if (Destroyed) return;
        musicGroup.FadeOutAll(time);
    }

    public SoundChannel PlayFx<T>(T sndId)
    {
        if (Destroyed) return null;
        // Convert.ToInt32 lets enum members or other numeric types be used as sound ids.
        return PlayFx(System.Convert.ToInt32(sndId));
    }

    public SoundChannel PlayRandomFx<T>(T[] sndId)
    {
        if (Destroyed) return null;
        // Random.Range with int bounds excludes the upper bound, so any array element can be
        // picked; an empty array makes the index 0 and the lookup throws.
        T randomId = sndId[UnityEngine.Random.Range(0, sndId.Length)];
        return PlayFx<T>(randomId);
    }

    public SoundChannel PlayRandomFx<T>(T[] sndId, Vector3 position)
    {
        if (Destroyed) return null;
        T randomId = sndId[UnityEngine.Random.Range(0, sndId.Length)];
        return PlayFx<T>(randomId, position);
    }


    public SoundChannel PlayFx(int sndId)
    {
        if (Destroyed) return null;
        // The sound follows the main camera, as SoundGroup's single-argument Play requests.
        return fxGroup.Play(GetSoundProp(sndId));
    }

    public SoundChannel PlayFx<T>(T sndId, Vector3 position)
    {
        if (Destroyed) return null;
        return PlayFx(System.Convert.ToInt32(sndId), position);
    }

    public SoundChannel PlayFx(int sndId, Vector3 position)
    {
        if (Destroyed) return null;
        return fxGroup.Play(GetSoundProp(sndId), position);
    }

    public SoundChannel PlayFx<T>(T sndId, Transform transformToFollow)
    {
        if (Destroyed) return null;
        return PlayFx(System.Convert.ToInt32(sndId), transformToFollow);
    }

    public SoundChannel PlayFx(int sndId, Transform transformToFollow)
    {
        if (Destroyed) return null;
        return fxGroup.Play(GetSoundProp(sndId), transformToFollow);
    }

    public bool IsPlayingFx<T>(T sndId)
    {
        if (Destroyed) return false;
        return IsPlayingFx(System.Convert.ToInt32(sndId));
    }

    public bool IsPlayingFx(int sndId)
    {
        if (Destroyed) return false;
        // The SoundProp is looked up first, so an unknown id gives false here, and StopFx with an
        // unknown id does nothing.
        return fxGroup.IsPlayingSound(GetSoundProp(sndId));
    }

    public void StopFx<T>(T sndId)
    {
        if (Destroyed) return;
        StopFx(System.Convert.ToInt32(sndId));
    }

    public void StopFx(int sndId)
    {
        if (Destroyed) return;
        fxGroup.Stop(GetSoundProp(sndId));
    }

    /// <summary>
    /// Pausing makes later PlayFx calls return null until ResumeAllFx, because the group refuses to
    /// play while paused.
    /// </summary>
    public void PauseAllFx()
    {
        fxGroup.PauseAll();
    }

    public void ResumeAllFx()
    {
        fxGroup.ResumeAll();
    }

    public SoundChannel PlayGui<T>(T sndId)
    {
        if (Destroyed) return null;
        return PlayGui(System.Convert.ToInt32(sndId));
    }

    public SoundChannel PlayGui(int sndId)
    {
        if (Destroyed) return null;
        return guiGroup.Play(GetSoundProp(sndId));
    }

    public void StopAll()
    {
        if (Destroyed) return;
        fxGroup.StopAll();
        musicGroup.StopAll();
        guiGroup.StopAll();
    }

    /// <summary>
    /// Builds the slot array once. It sizes the array from the largest slot found and places each
    /// list at floor(GetFirstIdNum() / 1000); when two lists share a slot, only the last one is
    /// kept.
    /// </summary>
    public SoundList[] GetSoundList()
    {
        if (Destroyed) return null;
        if (_soundLists == null)
        {

            SoundList[] soundListTmp = MonoBehaviorSingleton<SoundManager>.Instance.GetComponents<SoundList>();

            if (soundListTmp != null)
            {
                int maxIdx = -1;
                foreach (SoundList sl in soundListTmp)
                    maxIdx = System.Math.Max(maxIdx, (int)System.Math.Floor(sl.GetFirstIdNum() / 1000f));
                _soundLists = new SoundList[maxIdx + 1];
                foreach (SoundList sl in soundListTmp)
                {
                    int listIdx = (int)System.Math.Floor(sl.GetFirstIdNum() / 1000f);
                    _soundLists[listIdx] = sl;
                }
            }
            else
            {
                Debug.LogError("No sound lists found!");
            }
        }
        return _soundLists;
    }

    /// <summary>
    /// Matches the runtime type's simple name, without its namespace.
    /// </summary>
    public bool IsSoundListActive(string name)
    {
        if (Destroyed)
            return false;
        if(_soundLists == null)
            return false;

        for (int i = 0; i < _soundLists.Length; i++)
        {
            if (_soundLists[i] != null && _soundLists[i].GetType().Name == name)
                return true;
        }
        return false;
    }
}

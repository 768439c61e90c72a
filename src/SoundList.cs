/*
 * Base component for a table of SoundProp entries indexed by id modulo 1000. A subclass's
 * InitSoundList fills the table through AddSoundProp or AddSoundPropLazy, and callers search it by
 * name or id. Start builds the table once, loads clips for entries marked preload, and logs an
 * error for any entry whose position differs from its id modulo 1000.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Type = System.Type;
using Activator = System.Activator;

public abstract class SoundList : MonoBehaviour
{
    /// <summary>
    /// Priorities compared by SoundGroup when choosing a channel to take over; a higher number
    /// wins.
    /// </summary>
    public const int PRI_HIGH = 1;
    public const int PRI_MED = 0;
    public const int PRI_LOW = -1;
    protected List<SoundProp> _sounds;


    protected abstract void InitSoundList();
    protected void Start()
    {        
        if (_sounds == null)
        {            
            _sounds = new List<SoundProp>();
            InitSoundList();
        }
        for (int i = 0; i < _sounds.Count; i++)
        {
            // Unused padding slots are null and are skipped.
            if (_sounds[i] == null)
                continue;

            if (_sounds[i].preload)
                _sounds[i].GetAudioClip();
            
            // Example: an entry with id 2005 must sit at index 5.
            if (i != (_sounds[i].id % 1000))
                Debug.LogError(string.Format("Invalid sound ID {0} at position {1}", _sounds[i].id, i));
        }
    }

    public SoundProp GetSoundPropByName(string name)
    {
        for (int i = 0; i < _sounds.Count; i++)
        {
            if(_sounds[i] != null && String.Compare(name.ToLower(), _sounds[i].name.ToLower())== 0)
            {
                return _sounds[i];
            }
        }
        
        return null;
    }

    public SoundProp GetSoundProp(int sndId)
    {
        if (_sounds == null)
            return null;

        // Only the last three digits select the entry, so 1007 and 7 both return index 7; the
        // thousands part selects the list in SoundManager.
        sndId = sndId % 1000;
        if (sndId < _sounds.Count)
        {
            return _sounds[sndId];
        }
        return null;
    }
    
    public int GetByName(string soundName)
    {
        for(int i = 0; i < _sounds.Count; i++)
        {
            if(_sounds[i] != null && String.Compare(_sounds[i].name.ToLower(), soundName.ToLower()) == 0)
               return _sounds[i].id;
        }
        
        return -1;
    }
    
    /// <summary>
    /// SoundManager divides this by 1000 to choose the list's slot, so as written every list lands
    /// in slot 0.
    /// </summary>
    public int GetFirstIdNum()
    {
        return 0;
    }

    protected void AddSoundProp(int sndId, string name, int priority = PRI_HIGH, bool loop = false, SndType type = SndType.SND_FX, 
        int volume = 100, float duration = 0f, float minDistance = 5f, float maxDistance = 100f)
    {


        SoundProp sp = new SoundProp(sndId, name, priority, loop, type, volume, duration, minDistance, maxDistance, true);

        // Pads with nulls up to sndId % 1000 so that the list index equals id % 1000. Unused slots stay
        // null.
        while (_sounds.Count <= sndId % 1000)
            _sounds.Add(null);
        _sounds[sndId % 1000] = sp;
    }

    protected void AddSoundPropLazy(int sndId, string name, int priority = PRI_HIGH, bool loop = false, SndType type = SndType.SND_FX, 
        int volume = 100, float duration = 0f, float minDistance = 5f, float maxDistance = 100f)
    {


        // Differs from AddSoundProp only in the last constructor argument, which is false instead
        // of true.
        SoundProp sp = new SoundProp(sndId, name, priority, loop, type, volume, duration, minDistance, maxDistance, false);
        while (_sounds.Count <= sndId % 1000)
            _sounds.Add(null);
        _sounds[sndId % 1000] = sp;
        
    }
}

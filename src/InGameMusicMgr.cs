using UnityEngine;

/// <summary>
/// Plays the run music: Reset starts it over with the intro segment A, which is followed by C1 and D
/// in turn, each cut at its list duration.
/// </summary>
public class InGameMusicMgr : MonoBehaviorSingleton<InGameMusicMgr>
{
    private SndIdInGame nextSegment;

    public void Reset()
    {
        MonoBehaviorSingleton<SoundManager>.Instance.StopMusic();
        nextSegment = SndIdInGame.SND_MUSIC_NORMAL_C1;
        MonoBehaviorSingleton<SoundManager>.Instance.PlayMusic((int)SndIdInGame.SND_MUSIC_NORMAL_INTRO_A, 0f, OnSegmentFinished);
    }

    private void OnSegmentFinished()
    {
        SndIdInGame segment = nextSegment;
        nextSegment = (segment == SndIdInGame.SND_MUSIC_NORMAL_C1) ? SndIdInGame.SND_MUSIC_NORMAL_D : SndIdInGame.SND_MUSIC_NORMAL_C1;
        MonoBehaviorSingleton<SoundManager>.Instance.PlayMusic((int)segment, 0f, OnSegmentFinished);
    }
}

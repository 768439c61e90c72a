using UnityEngine;

/// <summary>
/// Plays the menu music: the intro segment once, then segment B over and over, each cut at its list
/// duration. FadeOut fades the music when the menu is left.
/// </summary>
public class MainMenuMusicMgr : MonoBehaviorSingleton<MainMenuMusicMgr>
{
    private void Start()
    {
        MonoBehaviorSingleton<SoundManager>.Instance.PlayMusic((int)SndIdMenu.SND_MUSIC_MENU_INTRO_A, 0f, OnSegmentFinished);
    }

    // Runs when a segment reaches its cut time; a fade drops the callback, so faded music does not come back.
    private void OnSegmentFinished()
    {
        MonoBehaviorSingleton<SoundManager>.Instance.PlayMusic((int)SndIdMenu.SND_MUSIC_MENU_B, 0f, OnSegmentFinished);
    }

    public void FadeOut(float time)
    {
        MonoBehaviorSingleton<SoundManager>.Instance.FadeOutMusic(time);
    }
}

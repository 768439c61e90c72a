/// <summary>
/// Menu sound ids run from 0 to 5, with SND_NONE at -1 meaning no sound.
/// </summary>
public enum SndIdMenu
{
    SND_NONE = -1,
    SND_MUSIC_MENU_INTRO_A,
    SND_MUSIC_MENU_B,
    SND_MENU_CLICK,
    SND_MENU_PURCHASE,
    SND_MENU_POP_IN,
    SND_MENU_POP_OUT
}

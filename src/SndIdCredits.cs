/// <summary>
/// Credits sound ids run from 0 to 2: intro music, looping music and a click.
/// </summary>
public enum SndIdCredits
{
    SND_CREDITS_MUSIC_INTRO,
    SND_CREDITS_MUSIC_LOOP,
    SND_CREDITS_CLICK
}

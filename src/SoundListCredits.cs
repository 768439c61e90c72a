/// <summary>
/// Registers the credits screen's three sounds with the SoundList base through InitSoundList: two
/// music tracks at volume 35 and a click at 100, each under an explicit ID.
/// </summary>
public class SoundListCredits : SoundList
{
    protected override void InitSoundList()
    {
        //ID--------------name-------------------numSounds---loop------type----------volume--fadeOut---minDist----maxDist
        AddSoundProp(0, "SuperFallingFred Intro Credits", 1, false, SndType.SND_MUSIC, 35, 0, 5f, 100f);
        AddSoundProp(1, "SuperFallingFred Loop Credits", 1, true, SndType.SND_MUSIC, 35, 0, 5f, 100f);

        //-----------------------------------------------------------------------------
        AddSoundProp(2, "Click", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
    }

}

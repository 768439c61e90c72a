/// <summary>
/// Registers the menu screen's sounds through InitSoundList: two non-looping music parts at volume
/// 35, then four GUI sounds at 100, under IDs 0 to 5 of this list.
/// </summary>
public class SoundListMenu : SoundList
{
    protected override void InitSoundList()
    {
        //ID--------------name-------------------numSounds---loop------type----------volume--fadeOut---minDist---maxDist
        AddSoundProp(0, "M - Chiptune Menu - A", 1, false, SndType.SND_MUSIC, 35, 16.16f, 5f, 100f);
        AddSoundProp(1, "M - Chiptune Menu - B", 1, false, SndType.SND_MUSIC, 35, 48.5f, 5f, 100f);

        //-----------------------------------------------------------------------------
        AddSoundProp(2, "Click", 1, false, SndType.SND_GUI, 100, 0, 5f, 100f);
        AddSoundProp(3, "Purchase", 1, false, SndType.SND_GUI, 100, 0, 5f, 100f);
        AddSoundProp(4, "PopUp-in", 1, false, SndType.SND_GUI, 100, 0, 5f, 100f);
        AddSoundProp(5, "PopUp-Out", 1, false, SndType.SND_GUI, 100, 0, 5f, 100f);
    }
}

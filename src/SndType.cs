/// <summary>
/// Lists sound categories: effects, music, frequent effects, GUI sounds and avatar sounds.
/// </summary>
public enum SndType
{
    SND_FX,
    SND_MUSIC,
    SND_FX_OFTEN,
    SND_GUI,
    SND_AVATAR
}

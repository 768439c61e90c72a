using System;
using System.Xml.Serialization;

/// <summary>
/// A playable character.
/// </summary>
[Serializable]
[XmlRoot(IsNullable = false)]
public class AvatarInfo : ItemInfo
{
    public AvatarInfo()
    {
    }
}

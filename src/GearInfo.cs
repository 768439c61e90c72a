using System;
using System.Xml.Serialization;

/// <summary>
/// A piece of gear (hat, scarf, snowboard, jetpack, air mount, snowmobile); Prefab names its model and, after an '@', its
/// skin.
/// </summary>
[Serializable]
[XmlRoot(IsNullable = false)]
public class GearInfo : ItemInfo
{
    public GearInfo()
    {
    }

    [XmlAttribute("prefab")]
    public string Prefab { get; set; }
}

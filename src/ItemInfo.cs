using System;
using System.Globalization;
using System.Xml.Serialization;

/// <summary>
/// A shop item with what the game shows of it (name, text, pictures and their placing) and what it gives in play (the
/// bonuses of the equipped items, the values of an upgradeable item's levels). Items compare by id.
/// </summary>
[Serializable]
[XmlRoot(IsNullable = false)]
public class ItemInfo : ShopItemInfo, IComparable
{
    public ItemInfo()
    {
    }

    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("description")]
    public string Description { get; set; }

    [XmlAttribute("picturegroup")]
    public string PictureGroup { get; set; }

    [XmlAttribute("picturename")]
    public string PictureName { get; set; }

    [XmlAttribute("hdpicturegroup")]
    public string HdPictureGroup { get; set; }

    [XmlAttribute("hdpicturename")]
    public string HdPictureName { get; set; }

    [XmlAttribute("headpicturegroup")]
    public string head_PictureGroup { get; set; }

    [XmlAttribute("headpicturename")]
    public string head_PictureName { get; set; }

    [XmlAttribute("headhdpicturegroup")]
    public string head_HdPictureGroup { get; set; }

    [XmlAttribute("headhdpicturename")]
    public string head_HdPictureName { get; set; }

    /// <summary>
    /// The icon's rotation in degrees.
    /// </summary>
    [XmlAttribute("rotation")]
    public float Rotation { get; set; }

    /// <summary>
    /// The icon's scale in percent (0: unscaled).
    /// </summary>
    [XmlAttribute("scale")]
    public int Scale { get; set; }

    [XmlAttribute("offsetx")]
    public float OffsetX { get; set; }

    [XmlAttribute("offsety")]
    public float OffsetY { get; set; }

    [XmlAttribute("inverth")]
    public bool InvertH { get; set; }

    [XmlAttribute("showcounter")]
    public bool ShowCounter { get; set; }

    [XmlAttribute("softcashaddition")]
    public float SoftcashAddition { get; set; }

    [XmlAttribute("multiplier")]
    public int Multiplier { get; set; }

    [XmlAttribute("addwarptime")]
    public float AddWarpTime { get; set; }

    [XmlAttribute("hasskill")]
    public bool HasSkill { get; set; }

    /// <summary>
    /// The item's name in the analytics reports.
    /// </summary>
    [XmlAttribute("umengid")]
    public string UmengId { get; set; }

    /// <summary>
    /// An upgradeable item's value at each level, from no upgrade up, ';'-separated ("1;2;3").
    /// </summary>
    [XmlAttribute("values")]
    public string UpgradeValues { get; set; }

    /// <summary>
    /// The value at an upgrade level: the last one given for the levels above it, 0 when none is given.
    /// </summary>
    public float GetUpgradeValue(int level)
    {
        if (string.IsNullOrEmpty(UpgradeValues))
        {
            return 0f;
        }
        string[] values = UpgradeValues.Split(';');
        if (level < 0)
        {
            level = 0;
        }
        if (level >= values.Length)
        {
            level = values.Length - 1;
        }
        return float.Parse(values[level], CultureInfo.InvariantCulture);
    }

    public int CompareTo(object obj)
    {
        return Id.CompareTo(((ItemInfo)obj).Id);
    }
}

using System;
using System.Xml.Serialization;

/// <summary>
/// An item as the shop keeps it: its catalogue entry (id, category, price and what can be done with it) and the player's
/// state of it (owned, count, upgrades, equipped, selected), which the shop fills from the saved game data.
/// </summary>
[Serializable]
[XmlRoot(IsNullable = false)]
public class ShopItemInfo
{
    public ShopItemInfo()
    {
        PackCount = 1;
        Enabled = true;
    }

    [XmlAttribute("id")]
    public int Id { get; set; }

    /// <summary>
    /// The category: "Character", "Gear", "Upgrade", "Boost", "World", "Bucks".
    /// </summary>
    [XmlAttribute("type")]
    public string Type { get; set; }

    /// <summary>
    /// The kind within the category; an equippable item's tag is its slot ("Character", "Hat", "Snowboard", ...), a
    /// selectable one's its selection ("World").
    /// </summary>
    [XmlAttribute("tag")]
    public string Tag { get; set; }

    /// <summary>
    /// The catalogue price, in hard cash when HardCash is set, else in soft cash.
    /// </summary>
    [XmlAttribute("price")]
    public int OrigPrice { get; set; }

    [XmlAttribute("hardcash")]
    public bool HardCash { get; set; }

    /// <summary>
    /// The units one purchase gives: of a consumable, or of cash for a cash pack.
    /// </summary>
    [XmlAttribute("packcount")]
    public int PackCount { get; set; }

    [XmlAttribute("consumable")]
    public bool Consumable { get; set; }

    /// <summary>
    /// The number of upgrades an upgradeable item has (0: not upgradeable).
    /// </summary>
    [XmlAttribute("upgradeable")]
    public int Upgradeable { get; set; }

    [XmlAttribute("equippable")]
    public bool Equippable { get; set; }

    [XmlAttribute("unequippable")]
    public bool Unequippable { get; set; }

    [XmlAttribute("selectable")]
    public bool Selectable { get; set; }

    [XmlAttribute("unselectable")]
    public bool Unselectable { get; set; }

    [XmlAttribute("enabled")]
    public bool Enabled { get; set; }

    [XmlAttribute("comingsoon")]
    public bool ComingSoon { get; set; }

    [XmlAttribute("hiddenalways")]
    public bool HiddenAlways { get; set; }

    [XmlAttribute("hidden")]
    public bool HiddenItem { get; set; }

    [XmlAttribute("tegra")]
    public bool IsTegraItem { get; set; }

    [XmlAttribute("blackberry")]
    public bool IsBlackberryItem { get; set; }

    [XmlAttribute("valuepack")]
    public bool IsValuePack { get; set; }

    [XmlAttribute("disableforchina")]
    public bool DisableForChina { get; set; }

    [XmlIgnore]
    public bool Purchased { get; set; }

    [XmlIgnore]
    public int Count { get; set; }

    [XmlIgnore]
    public int Upgrades { get; set; }

    [XmlIgnore]
    public bool Equipped { get; set; }

    [XmlIgnore]
    public bool Selected { get; set; }
}

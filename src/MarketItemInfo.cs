using System;
using System.Xml.Serialization;

/// <summary>
/// An item sold for real money through the store (Market), or a reward item of a social site or a link: the cash packs
/// and the special gift packs. A cash pack gives PackCount of hard cash (HardCash) or soft cash.
/// </summary>
[Serializable]
[XmlRoot(IsNullable = false)]
public class MarketItemInfo : ItemInfo
{
    public MarketItemInfo()
    {
    }

    /// <summary>
    /// Sold through the store.
    /// </summary>
    [XmlAttribute("market")]
    public bool Market { get; set; }

    /// <summary>
    /// A social reward's days between two uses.
    /// </summary>
    [XmlAttribute("days")]
    public int Days { get; set; }

    /// <summary>
    /// Sold once only.
    /// </summary>
    [XmlAttribute("onetime")]
    public bool OneTime { get; set; }

    [XmlAttribute("url")]
    public string Url { get; set; }

    [XmlAttribute("pricedollars")]
    public float PriceDollars { get; set; }

    /// <summary>
    /// The store's price text, in the player's currency.
    /// </summary>
    [XmlAttribute("localprice")]
    public string LocalCurrencyPrice { get; set; }
}

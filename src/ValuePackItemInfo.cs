/*
 * XML-serializable pair of an item id and a count, written as the id and count attributes.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot(IsNullable = false)]
public class ValuePackItemInfo
{
    public ValuePackItemInfo()
    {
    }

    [XmlAttribute("id")]
    public int Id { get; set; }
    
    [XmlAttribute("count")]
    public int Count { get; set; }
}

using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The GUI's texts, one table per name: the XML file Resources "GUI3D/Localization/" + name, with entries
/// &lt;Text id="..."&gt;text&lt;/Text&gt;. A table is read on first use (or by Load) and kept.
/// </summary>
public class GUI3DLocalization
{
	private static GUI3DLocalization instance;

	public static GUI3DLocalization Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GUI3DLocalization();
			}
			return instance;
		}
	}

	private readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

	/// <summary>
	/// Reads a table unless it is already read. A missing table is logged and stays empty.
	/// </summary>
	public void Load(string xml)
	{
		if (xml == null || tables.ContainsKey(xml))
			return;
		Dictionary<string, string> table = new Dictionary<string, string>();
		tables[xml] = table;
		TextAsset file = Resources.Load<TextAsset>("GUI3D/Localization/" + xml);
		if (file == null)
		{
			Debug.LogError("Missing localization table '" + xml + "'");
			return;
		}
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(file.text);
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			XmlElement text = node as XmlElement;
			if (text != null && text.HasAttribute("id"))
				table[text.GetAttribute("id")] = text.InnerText;
		}
	}

	public string GetText(string xml, string id)
	{
		return GetText(xml, id, string.Empty);
	}

	/// <summary>
	/// The text with that id in the table, or the fallback when there is none.
	/// </summary>
	public string GetText(string xml, string id, string fallback)
	{
		Load(xml);
		string text;
		if (xml != null && id != null && tables[xml].TryGetValue(id, out text))
			return text;
		return fallback;
	}

	/// <summary>
	/// The text with a numbered id ("0", "1", ...) in the table, or the fallback when there is none.
	/// </summary>
	public string GetText(string xml, int id, string fallback)
	{
		return GetText(xml, id.ToString(), fallback);
	}
}

using UnityEngine;

/// <summary>
/// A text of the GUI. With a table (LocaleXML, or CustomXML when UseCustomXML) the text it starts with is an id in that
/// table and is replaced by the table's text at start. A TextMesh on the object shows it.
/// </summary>
public class GUI3DText : GUI3DObject
{
	public bool UseCustomXML;

	public string CustomXML = "";

	public string LocaleXML = "";

	public Color Color = Color.white;

	private string text = "";

	public string Text
	{
		get { return text; }
		set
		{
			text = value ?? "";
			RefreshText();
		}
	}

	public int Number
	{
		set { Text = value.ToString(); }
	}

	protected override void Awake()
	{
		base.Awake();
		string xml = UseCustomXML ? CustomXML : LocaleXML;
		if (!string.IsNullOrEmpty(xml) && text.Length > 0)
		{
			text = GUI3DLocalization.Instance.GetText(xml, text, text);
		}
		RefreshText();
	}

	public void SetText(string newText)
	{
		Text = newText;
	}

	public void RefreshText()
	{
		TextMesh mesh = GetComponent<TextMesh>();
		if (mesh != null)
		{
			mesh.text = text;
		}
	}
}

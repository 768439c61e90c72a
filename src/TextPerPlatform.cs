/*
 * Sets the sibling GUI3DText from a localization file. It uses the DefaultId entry, replaced by
 * the ShieldId entry when QualityManager reports an Nvidia Shield.
 */
using UnityEngine;

public class TextPerPlatform : MonoBehaviour {

	public string XML = "TapToContinue";
	public string DefaultId = "TapToContinue";
	public string OuyaId = "TapToContinue-Ouya";
	public string ShieldId = "TapToContinue-Shield";

	private GUI3DText text;

	private void Awake()
	{
		GUI3DLocalization.Instance.Load(XML);

		if(text == null)
		{
			text = gameObject.GetComponent<GUI3DText>();
		}

		if(text != null)
		{
			// With no file name configured, the text's own custom or locale XML file is used for
			// the lookups.
			if(string.IsNullOrEmpty(XML))
			{
				if(text.UseCustomXML)
				{
					XML = text.CustomXML;
				} else {
					XML = text.LocaleXML;
				}
			}
			text.Text = GUI3DLocalization.Instance.GetText(XML, DefaultId, "!BAD_TEXT!");

			string secondaryText = null;

			if(QualityManager.IsNvidiaShield())
			{
				secondaryText = GUI3DLocalization.Instance.GetText(XML, ShieldId, "!BAD_TEXT!");
			}

			if(secondaryText != null)
			{
				text.Text = secondaryText;
			}
		}
	}
}

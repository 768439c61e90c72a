/*
 * Subscribes to the button's click once in Awake. Each click opens SpecialGift4Popup with a
 * localized description and title.
 */
using UnityEngine;

public class SpecialGiftButton : MonoBehaviour
{
	public GUI3DButton SpecialGiftBtn;

	private void Awake()
	{
		this.SpecialGiftBtn.ClickEvent += this.SpecialGiftEvent;
	}

	private void SpecialGiftEvent(GUI3DOnClickEvent et)
	{
		GUI3DPopupManager.Instance.ShowPopup("SpecialGift4Popup", GUI3DLocalization.Instance.GetText("Popups", "SpecialGift4Description", "!BAD_TEXT!"), GUI3DLocalization.Instance.GetText("Popups", "SpecialGift4Title", "!BAD_TEXT!"));
	}
}

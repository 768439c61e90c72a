using UnityEngine;

/// <summary>
/// The price field of a buy popup.
/// </summary>
public class BuyPopup : MonoBehaviour
{
	public GUI3DText Price;
}

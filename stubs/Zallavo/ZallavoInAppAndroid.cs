// Stand-in for the Zallavo Android SDK's store check: whether a product was bought on its store. No one buys there, so
// every product answers not bought.
public static class ZallavoInAppAndroid
{
	public static bool ZallavoIsItemPurchased(string productId)
	{
		return false;
	}
}

// Stand-in for the OUYA console SDK's Unity plug-in: the listener interfaces and the product the in-app code uses. There
// is no OUYA store here, so no listener is ever called.
using System.Collections.Generic;

public static class OuyaSDK
{
	public class Product
	{
		public string identifier = string.Empty;

		public string getIdentifier()
		{
			return identifier;
		}
	}

	public interface IFetchGamerUUIDListener
	{
		void OuyaFetchGamerUUIDOnSuccess(string gamerUUID);
		void OuyaFetchGamerUUIDOnFailure(int errorCode, string errorMessage);
		void OuyaFetchGamerUUIDOnCancel();
	}

	public interface IGetProductsListener
	{
		void OuyaGetProductsOnSuccess(List<Product> products);
		void OuyaGetProductsOnFailure(int errorCode, string errorMessage);
		void OuyaGetProductsOnCancel();
	}

	public interface IPurchaseListener
	{
		void OuyaPurchaseOnSuccess(Product product);
		void OuyaPurchaseOnFailure(int errorCode, string errorMessage);
		void OuyaPurchaseOnCancel();
	}
}

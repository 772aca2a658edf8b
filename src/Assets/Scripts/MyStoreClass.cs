/*
 * Buys one consumable product by ID through Unity IAP. The controller arrives in OnInitialized,
 * and until then PurchaseCurrency does nothing. ProcessPurchase only logs when the delivered
 * product matches kProductID100Currency.
 */
using UnityEngine;


using UnityEngine.Purchasing;

[System.Serializable]
public class MyStoreClass : MonoBehaviour, IStoreListener
{
	public IStoreController m_StoreController;

	[System.NonSerialized]
	public static string kProductID100Currency = "virtualcurrency_100";

	public MyStoreClass()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void PurchaseCurrency()
	{
		// This stays null until OnInitialized has run.
		if (m_StoreController != null)
		{
			Product product = m_StoreController.products.WithID(kProductID100Currency);
			// The purchase starts only if the catalog holds the ID and offers it for sale.
			if (product != null && product.availableToPurchase)
			{
				m_StoreController.InitiatePurchase(product);
			}
		}
	}

	public virtual void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_StoreController = controller;
	}

	public virtual void OnInitializeFailed(InitializationFailureReason error)
	{
	}

	public virtual PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		if (string.Equals(e.purchasedProduct.definition.id, kProductID100Currency, System.StringComparison.Ordinal))
		{
			UnityEngine.Debug.Log("Purchased 100 coins");
		}
		// Complete is returned for every product, matching or not, so Unity IAP treats each
		// purchase as finished.
		return PurchaseProcessingResult.Complete;
	}

	public virtual void OnPurchaseFailed(Product item, PurchaseFailureReason r)
	{
	}
}

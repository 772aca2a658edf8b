/*
 * Registers fifteen consumable products, ids 001 to 015, with Unity IAP and hands store events to
 * StoreControl: the finished initialization goes to InitStore, and each purchase goes to
 * ProductReceived as a zero-based index.
 */
using UnityEngine;


using UnityEngine.Purchasing;

[System.Serializable]
public class MyIAPManager : MyStoreClass
{
	public override void Start()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		for (int i = 0; i < 15; i++)
		{
			builder.AddProduct((i + 1).ToString("000"), ProductType.Consumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public virtual void PurchaseProduct(int product_i)
	{
		m_StoreController.InitiatePurchase(m_StoreController.products.all[product_i]);
	}

	public override void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		base.OnInitialized(controller, extensions);
		StoreControl.Instance.InitStore();
	}

	public override PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		// Id "007" parses to 7 and reaches ProductReceived as index 6.
		StoreControl.Instance.ProductReceived(int.Parse(e.purchasedProduct.definition.id) - 1);
		return base.ProcessPurchase(e);
	}
}

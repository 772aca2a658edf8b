/*
 * Keeps one store object alive across scenes and links the purchase manager with the menu.
 * InitStore copies each product's local price into the menu's price labels in catalog order.
 * ButtonBuyProduct passes a purchase index on unchanged. ProductReceived and BuyItemSuccess credit
 * diamonds or funds to the saved game and save it, and the second also adds to lifetime totals and
 * tells the menu what was granted.
 */
using UnityEngine;



[System.Serializable]
public class StoreControl : MonoBehaviour
{
	public MyIAPManager myIAP;
	public MenuControl menuCtrl;
	public bool isInitialized;

	public static StoreControl Instance;

	public virtual void Awake()
	{
		Object.DontDestroyOnLoad(gameObject);
		if (((StoreControl[])Object.FindObjectsOfType(typeof(StoreControl))).Length > 1)
		{
			// Destroy takes effect at the end of the frame, and Instance is assigned in either
			// case.
			Object.Destroy(gameObject);
		}
		Instance = this;
	}

	public virtual void ButtonBuyProduct(int product_i)
	{
		myIAP.PurchaseProduct(product_i);
	}

	public virtual void InitStore()
	{
		int i = 0;
		menuCtrl = (MenuControl)Object.FindObjectOfType(typeof(MenuControl));
		if (menuCtrl != null)
		{
			i = 0;
			// Labels are filled by position, so textPrice needs at least as many entries as the
			// catalog. myIAP's controller must already be initialized.
			for (; i < myIAP.m_StoreController.products.all.Length; i++)
			{
				menuCtrl.textPrice[i].text = myIAP.m_StoreController.products.all[i].metadata.localizedPriceString;
			}
			// This is set only when a MenuControl was found.
			isInitialized = true;
		}
	}

	public virtual void ProductReceived(int product_i)
	{
		// Indices 0 to 5 add diamonds, 6 to 11 add funds, and 12 to 14 add both; for example,
		// product 13 gives 100 diamonds and 100,000 funds. Any other index only logs.
		if (product_i == 0)
		{
			GameData.gameSave.diamonds += 20;
		}
		else if (product_i == 1)
		{
			GameData.gameSave.diamonds += 50;
		}
		else if (product_i == 2)
		{
			GameData.gameSave.diamonds += 150;
		}
		else if (product_i == 3)
		{
			GameData.gameSave.diamonds += 400;
		}
		else if (product_i == 4)
		{
			GameData.gameSave.diamonds += 1000;
		}
		else if (product_i == 5)
		{
			GameData.gameSave.diamonds += 3000;
		}
		else if (product_i == 6)
		{
			GameData.gameSave.funds += 20000;
		}
		else if (product_i == 7)
		{
			GameData.gameSave.funds += 50000;
		}
		else if (product_i == 8)
		{
			GameData.gameSave.funds += 150000;
		}
		else if (product_i == 9)
		{
			GameData.gameSave.funds += 400000;
		}
		else if (product_i == 10)
		{
			GameData.gameSave.funds += 1000000;
		}
		else if (product_i == 11)
		{
			GameData.gameSave.funds += 3000000;
		}
		else if (product_i == 12)
		{
			GameData.gameSave.diamonds += 30;
			GameData.gameSave.funds += 30000;
		}
		else if (product_i == 13)
		{
			GameData.gameSave.diamonds += 100;
			GameData.gameSave.funds += 100000;
		}
		else if (product_i == 14)
		{
			GameData.gameSave.diamonds += 250;
			GameData.gameSave.funds += 250000;
		}
		else
		{
			UnityEngine.Debug.Log("Invalid Product.");
		}
		// The game is saved even for an invalid index.
		GameData.SaveGame();
	}


	/// <summary>
	/// Ids 001 to 006 grant diamonds as type 1, and ids 007 to 012 grant funds as type 2, each also
	/// added to its lifetime total. An unknown id grants nothing but still saves and reports type 0
	/// with zero amounts.
	/// </summary>
	public void BuyItemSuccess(string id)
	{
		int type = 0;
		long diamondAmount = 0L;
		long fundAmount = 0L;
		if (id == "001")
		{
			type = 1;
			diamondAmount = 20L;
			fundAmount = 0L;
			GameData.gameSave.diamonds += diamondAmount;
			GameData.gameSave.totalGoldEarned += diamondAmount;
		}
		else if (id == "002")
		{
			type = 1;
			diamondAmount = 50L;
			fundAmount = 0L;
			GameData.gameSave.diamonds += diamondAmount;
			GameData.gameSave.totalGoldEarned += diamondAmount;
		}
		else if (id == "003")
		{
			type = 1;
			diamondAmount = 150L;
			fundAmount = 0L;
			GameData.gameSave.diamonds += diamondAmount;
			GameData.gameSave.totalGoldEarned += diamondAmount;
		}
		else if (id == "004")
		{
			type = 1;
			diamondAmount = 400L;
			fundAmount = 0L;
			GameData.gameSave.diamonds += diamondAmount;
			GameData.gameSave.totalGoldEarned += diamondAmount;
		}
		else if (id == "005")
		{
			type = 1;
			diamondAmount = 1000L;
			fundAmount = 0L;
			GameData.gameSave.diamonds += diamondAmount;
			GameData.gameSave.totalGoldEarned += diamondAmount;
		}
		else if (id == "006")
		{
			type = 1;
			diamondAmount = 3000L;
			fundAmount = 0L;
			GameData.gameSave.diamonds += diamondAmount;
			GameData.gameSave.totalGoldEarned += diamondAmount;
		}
		else if (id == "007")
		{
			type = 2;
			diamondAmount = 0L;
			fundAmount = 20000L;
			GameData.gameSave.funds += fundAmount;
			GameData.gameSave.totalFundsEarned += fundAmount;
		}
		else if (id == "008")
		{
			type = 2;
			diamondAmount = 0L;
			fundAmount = 50000L;
			GameData.gameSave.funds += fundAmount;
			GameData.gameSave.totalFundsEarned += fundAmount;
		}
		else if (id == "009")
		{
			type = 2;
			diamondAmount = 0L;
			fundAmount = 150000L;
			GameData.gameSave.funds += fundAmount;
			GameData.gameSave.totalFundsEarned += fundAmount;
		}
		else if (id == "010")
		{
			type = 2;
			diamondAmount = 0L;
			fundAmount = 400000L;
			GameData.gameSave.funds += fundAmount;
			GameData.gameSave.totalFundsEarned += fundAmount;
		}
		else if (id == "011")
		{
			type = 2;
			diamondAmount = 0L;
			fundAmount = 1000000L;
			GameData.gameSave.funds += fundAmount;
			GameData.gameSave.totalFundsEarned += fundAmount;
		}
		else if (id == "012")
		{
			type = 2;
			diamondAmount = 0L;
			fundAmount = 3000000L;
			GameData.gameSave.funds += fundAmount;
			GameData.gameSave.totalFundsEarned += fundAmount;
		}
		GameData.SaveGame();
		// menuCtrl is set by InitStore or in the inspector, and the menu gets the type and both
		// amounts.
		menuCtrl.ProductSuccess(type, diamondAmount, fundAmount);
	}
}

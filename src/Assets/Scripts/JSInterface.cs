/*
 * Connects the game to an outside platform layer through named entry points. Each js-prefixed
 * method is called from outside and does one of three things. It forwards a request as a
 * SendMessage with a cs-prefixed name to components on this GameObject, routes an ad or cloud
 * result to menuControl or else gameControl, or starts a purchase through EvneTixManager.
 * BuyItemSuccess credits GameData.gameSave by product id and saves. Awake keeps one instance alive
 * across scene loads and stores it in the static instance.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class JSInterface : MonoBehaviour {
	
	public MenuControl menuControl;
	public GameControl gameControl;
	/// <summary>
	/// Incremented only in Awake, and only on the instance that survives.
	/// </summary>
	public int init;
	public string sname = "";
	
	public static JSInterface instance;
	
	public virtual void Awake () {
		
		DontDestroyOnLoad(gameObject);
		// This check runs after DontDestroyOnLoad, so a copy kept from an earlier scene is
		// counted; whenever more than one exists, this object destroys itself and leaves instance
		// unchanged.
		if (FindObjectsOfType(typeof(JSInterface)).Length > 1) {
			Destroy(gameObject);
		} else {
			instance = this;
			init += 1;
		}
	}
	
	public virtual void jsShowInterstitial () {
		// An interstitial is requested only while the save's isAds flag is set, whereas
		// jsShowReward has no such check.
		if (GameData.gameSave.isAds) {
			SendMessage("csShowInterstitial");
		}
	}
	
	public virtual void jsShowReward () {
		SendMessage("csShowReward");
	}
	
	public virtual void jsHandleReward() {
		// A destroyed or unassigned reference tests false, so menuControl wins when both are set,
		// and the call is dropped silently when neither is.
		if (menuControl) {
			menuControl.HandleReward();
		} else if (gameControl) {
			gameControl.HandleReward();
		}
	}
	
	public virtual void jsHandleNoFill() {
		if (menuControl) {
			menuControl.DialogNoFill ();
		} else if (gameControl) {
			gameControl.DialogNoFill ();
		}
	}
	
	public virtual void jsHandleFill() {
		if (menuControl) {
			menuControl.DialogFill ();
		} else if (gameControl) {
			gameControl.DialogFill ();
		}
	}
	
	public virtual void jsShowBanner () {
		EvneTixManager.ShowNativeBannerAds();
	}
	
	public virtual void jsHideBanner () {
		EvneTixManager.BannerAd.HideChannelAds();
	}
	
	public virtual void jsSaveGame () {
		
		// Time and progress are sent first, in that order, and then the bytes from
		// GameData.GameSaveToBytes.
		SendMessage("csSetTime", GameData.gameSave.totalPlayTime);
		SendMessage("csSetProgress", GameData.gameSave.totalPercent);
		SendMessage("csSaveGame", GameData.GameSaveToBytes());
		
	}
	
	public virtual void jsLoadGame () {
		
		SendMessage("csLoadGame");
		
	}
	
	public virtual void jsCloudSaveUI () {
		
		SendMessage("csCloudSaveUI");
		
	}
	
	public virtual void jsCloudToLocal (byte[] data) {
		
		GameData.BytesToGameSave (data);
		
	}
	
	/// <summary>
	/// Both cloud buttons are re-enabled for any state. The status text then comes from
	/// tarrDynamic: state 4 uses entry 52, 1 uses 53, 2 uses 54 and 3 uses 55. Any other state
	/// leaves the text as it was.
	/// </summary>
	public virtual void jsCloudButtons (int state) {
		
		menuControl.buttonCloud[0].interactable = true;
		menuControl.buttonCloud[1].interactable = true;
		
		if (state == 4) {
			menuControl.textCloud.text = menuControl.menuText.tarrDynamic[52];
			return;
		} else if (state == 1) {
			menuControl.textCloud.text = menuControl.menuText.tarrDynamic[53];
		} else if (state == 2) {
			menuControl.textCloud.text = menuControl.menuText.tarrDynamic[54];
		} else if (state == 3) {
			menuControl.textCloud.text = menuControl.menuText.tarrDynamic[55];
		}
		
	}

	/// <summary>
	/// Indexes 0–11 map to ids "001"–"012", and BuyItemSuccess matches these same ids. Ids 001–006
	/// credit diamonds and 007–012 credit funds. Any other index does nothing.
	/// </summary>
	public void jsProductReceived(int product_i)
    {
        if (product_i == 0)
        {
            EvneTixManager.OnPurchase("001", "黄金", "20个黄金", "600");
        }
        else if (product_i == 1)
        {
            EvneTixManager.OnPurchase("002", "黄金", "50个黄金", "1000");
        }
        else if (product_i == 2)
        {
            EvneTixManager.OnPurchase("003", "黄金", "150个黄金", "1500");
        }
        else if (product_i == 3)
        {
            EvneTixManager.OnPurchase("004", "黄金", "400个黄金", "3000");
        }
        else if (product_i == 4)
        {
            EvneTixManager.OnPurchase("005", "黄金", "1000个黄金", "6000");
        }
        else if (product_i == 5)
        {
            EvneTixManager.OnPurchase("006", "黄金", "3000个黄金", "9900");
        }
        else if (product_i == 6)
        {
            EvneTixManager.OnPurchase("007", "金币", "20000金币", "600");
        }
        else if (product_i == 7)
        {
            EvneTixManager.OnPurchase("008", "金币", "50000金币", "1000");
        }
        else if (product_i == 8)
        {
            EvneTixManager.OnPurchase("009", "金币", "150000金币", "1500");
        }
        else if (product_i == 9)
        {
            EvneTixManager.OnPurchase("010", "金币", "400000金币", "3000");
        }
        else if (product_i == 10)
        {
            EvneTixManager.OnPurchase("011", "金币", "1000000金币", "6000");
        }
        else if (product_i == 11)
        {
            EvneTixManager.OnPurchase("012", "金币", "3000000金币", "9900");
        }
    }

    /// <summary>
    /// Adds 30 diamonds and 30000 funds, mirrors both into the lifetime totals, saves, and hides
    /// the button through MenuControl.Instance rather than the menuControl field.
    /// </summary>
    public void FreeGet()
    {
        GameData.gameSave.diamonds += 30;
        GameData.gameSave.funds += 30000;
        GameData.gameSave.totalGoldEarned += 30;
        GameData.gameSave.totalFundsEarned += 30000;
        GameData.SaveGame();
        MenuControl.Instance.HideFreeGetButton();
    }

    public void BuyItemSuccess(string id)
    {
        // Each id adds the same amount to a balance and its lifetime total; for example, "005"
        // adds 1000 to diamonds and totalGoldEarned.
        if (id == "001")
        {
            GameData.gameSave.diamonds += 20;
            GameData.gameSave.totalGoldEarned += 20;
        }
        else if (id == "002")
        {
            GameData.gameSave.diamonds += 50;
            GameData.gameSave.totalGoldEarned += 50;
        }
        else if (id == "003")
        {
            GameData.gameSave.diamonds += 150;
            GameData.gameSave.totalGoldEarned += 150;
        }
        else if (id == "004")
        {
            GameData.gameSave.diamonds += 400;
            GameData.gameSave.totalGoldEarned += 400;
        }
        else if (id == "005")
        {
            GameData.gameSave.diamonds += 1000;
            GameData.gameSave.totalGoldEarned += 1000;
        }
        else if (id == "006")
        {
            GameData.gameSave.diamonds += 3000;
            GameData.gameSave.totalGoldEarned += 3000;
        }
        else if (id == "007")
        {
            GameData.gameSave.funds += 20000;
            GameData.gameSave.totalFundsEarned += 20000;
        }
        else if (id == "008")
        {
            GameData.gameSave.funds += 50000;
            GameData.gameSave.totalFundsEarned += 50000;
        }
        else if (id == "009")
        {
            GameData.gameSave.funds += 150000;
            GameData.gameSave.totalFundsEarned += 150000;
        }
        else if (id == "010")
        {
            GameData.gameSave.funds += 400000;
            GameData.gameSave.totalFundsEarned += 400000;
        }
        else if (id == "011")
        {
            GameData.gameSave.funds += 1000000;
            GameData.gameSave.totalFundsEarned += 1000000;
        }
        else if (id == "012")
        {
            GameData.gameSave.funds += 3000000;
            GameData.gameSave.totalFundsEarned += 3000000;
        }
        // Saves even when the id matched no branch, leaving the data unchanged.
        GameData.SaveGame();
    }
}

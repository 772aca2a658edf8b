/*
 * Shows funds, diamonds and fuel from the saved game and moves each shown value toward the saved
 * one every frame instead of jumping. Awake copies the saved values so the first frame matches
 * them. UpdateNumbers then steps each counter by its own rule and rewrites a text only when its
 * value changed.
 */
using UnityEngine;


using UnityEngine.UI;

[System.Serializable]
public class NumberDisplay : MonoBehaviour
{
	public Text textFund;

	public Text textDiamond;

	public Text textFuel;

	public long funds;

	public long diamonds;

	public int fuel;

	public NumberDisplay()
	{
	}

	public virtual void Awake()
	{
		funds = GameData.gameSave.funds;
		diamonds = GameData.gameSave.diamonds;
		fuel = GameData.gameSave.fuel;
		// The format #,##0 groups thousands, so 12345 shows as 12,345.
		textFund.text = funds.ToString("#,##0");
		textDiamond.text = diamonds.ToString("#,##0");
		textFuel.text = fuel.ToString("#,##0") + "/" + GameData.maxFuel.ToString("#,##0");
	}

	public virtual void Update()
	{
		UpdateNumbers();
	}

	public virtual void UpdateNumbers()
	{
		if (funds != GameData.gameSave.funds)
		{
			// The shown value closes 5% of the gap per frame and snaps once the gap is under 20.
			// For example, 1,000 shown with 2,000 saved gives 1,050 next frame.
			funds = (long)((float)funds + 0.05f * (float)(GameData.gameSave.funds - funds));
			if (!(Mathf.Abs(GameData.gameSave.funds - funds) >= 20))
			{
				funds = GameData.gameSave.funds;
			}
			textFund.text = funds.ToString("#,##0");
		}
		if (diamonds != GameData.gameSave.diamonds)
		{
			// A gap of 100 or less steps by one per frame, and a larger gap closes by 5% per
			// frame.
			if (Mathf.Abs(GameData.gameSave.diamonds - diamonds) <= 100)
			{
				if (diamonds < GameData.gameSave.diamonds)
				{
					diamonds++;
				}
				else if (diamonds > GameData.gameSave.diamonds)
				{
					diamonds--;
				}
			}
			else
			{
				diamonds = (long)((float)diamonds + 0.05f * (float)(GameData.gameSave.diamonds - diamonds));
			}
			textDiamond.text = diamonds.ToString("#,##0");
		}
		if (fuel != GameData.gameSave.fuel)
		{
			// Fuel always steps by one per frame.
			if (fuel < GameData.gameSave.fuel)
			{
				fuel++;
			}
			else if (fuel > GameData.gameSave.fuel)
			{
				fuel--;
			}
			textFuel.text = fuel.ToString("#,##0") + "/" + GameData.maxFuel.ToString("#,##0");
		}
	}
}

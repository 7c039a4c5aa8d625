/*
 * Keeps coin and cash balances, loads them from PlayerPrefs in Awake and writes them back after
 * each change event. TryToPurchase records the price in hundredths of the chosen currency's cost.
 * ItemPurchased then reports that price to analytics and credits the item's quantity as coins.
 * Cash gains also add to a running total that is reported as a social score.
 */
using UnityEngine;
using Bigfoot;
using System.Globalization;

public class InventoryController : Singleton<InventoryController>
{
	public int _coins = 0;  //Actual coins in inventory
	public int _cash = 0; //Actual cash in inventory

	public string Coins
	{
		get
		{
			// N0 with the invariant culture formats 12345 as "12,345".
			return _coins.ToString("N0", CultureInfo.InvariantCulture);
		}
	}

	public string Cash
	{
		get 
		{
			return _cash.ToString("N0", CultureInfo.InvariantCulture);
		}
	}

    /// <summary>
    /// Set by TryToPurchase and read by ItemPurchased. If no cost matches the currency, it keeps
    /// its earlier value.
    /// </summary>
    private int purchaseCost;

    public override void Awake()
    {
        base.Awake();

        _coins = PlayerPrefs.GetInt("Coins", 0);
        _cash = PlayerPrefs.GetInt("Cash", 0);

    }

	void OnEnable()
    {
		BFStoreEvents.OnTryPurchaseItem += TryToPurchase;
        BFStoreEvents.OnItemPurchaseSucceed += ItemPurchased;
		GameEvents.OnCoinBalanceChanged += CoinBalanceChanged;
		GameEvents.OnCashBalanceChanged += CashBalanceChanged;
    }

    void OnDisable()
	{ 
		BFStoreEvents.OnTryPurchaseItem -= TryToPurchase;
		BFStoreEvents.OnItemPurchaseSucceed -= ItemPurchased;
		GameEvents.OnCoinBalanceChanged -= CoinBalanceChanged;
		GameEvents.OnCashBalanceChanged -= CashBalanceChanged;
    }

    private void TryToPurchase(Offer o, CurrencyKeys currency)
    {
        foreach(var c in o.Costs)
        {
            if(c.Currency == currency)
                purchaseCost = Mathf.RoundToInt(c.Cost * 100f);
        }
    }

    private void ItemPurchased(Item t)
    {
        GA.API.Business.NewEvent("Purchase " + t.Key, "USD", purchaseCost);
        // The coins go through the event, so CoinBalanceChanged also persists them.
        GameEvents.CoinBalanceChanged(t.Quantity);
    }

	// Called add/ subtract item from inventory
	void CoinBalanceChanged (int amount)
	{
		_coins += amount;

        PlayerPrefs.SetInt("Coins", _coins);
	}

	// Called add/ subtract gems from inventory
	void CashBalanceChanged (int amount)
    {
        _cash += amount;

        PlayerPrefs.SetInt("Cash", _cash);

        // Only gains add to TotalCash; spending never lowers it.
        if(amount > 0)
        {
            int totalCashEarned = PlayerPrefs.GetInt("TotalCash", 0);
            totalCashEarned += amount;

            PlayerPrefs.SetInt("TotalCash", totalCashEarned);
        
            string leaderboardId = "YOUR_LEADERBOARD_ID";

            Social.ReportScore(totalCashEarned, leaderboardId, (bool result) => {});
        }
    }
}

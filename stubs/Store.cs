// Stand-in for the in-app billing store: nothing is ever paid; only a test's own call raises its events.
using System;
using System.Collections.Generic;

public enum CurrencyKeys
{
    USD,
    EUR
}

public class OfferCost
{
    public CurrencyKeys Currency;
    public float Cost;
}

public class Offer
{
    public List<OfferCost> Costs = new List<OfferCost>();
}

public class Item
{
    public string Key;
    public int Quantity;
}

public static class BFStoreEvents
{
    public static Action<Offer, CurrencyKeys> OnTryPurchaseItem;

    public static void TryPurchaseItem(Offer offer, CurrencyKeys currency)
    {
        if (OnTryPurchaseItem != null)
        {
            OnTryPurchaseItem(offer, currency);
        }
    }

    public static Action<Item> OnItemPurchaseSucceed;

    public static void ItemPurchaseSucceed(Item item)
    {
        if (OnItemPurchaseSucceed != null)
        {
            OnItemPurchaseSucceed(item);
        }
    }
}

/*
 * Handles a purchase click for one vehicle. It checks the chosen balance against Price, raises a
 * balance-change event with the negated price, and then records ownership and announces the
 * purchase. When the balance is too low, it replays the NotEnough fade instead.
 */
using UnityEngine;

public class BuyItem : MonoBehaviour 
{
    public enum Currency
    {
        COINS,
        CASH
    }
    public TweenAlpha NotEnough;
    public Currency BuyWith;
    public float Price;
    public MissionType Vehicle;
    public bool IsDebug;

    private void OnClick()
    {
        // IsDebug grants the vehicle without checking or charging any balance.
        if (IsDebug)
        {
            Buy();
        }
        else if (BuyWith == Currency.CASH)
        {
            if (InventoryController.Instance._cash >= Price)
            {
                
                // The cast applies before negation, so a Price of 12.7 deducts 12 while the check
                // above compared against 12.7.
                GameEvents.OnCashBalanceChanged((int)Price * -1);
                Buy();
            }
            else
            {
                if (NotEnough != null)
                {
                    NotEnough.enabled = true;
                    NotEnough.ResetToBeginning();
                    NotEnough.PlayForward();
                }
            }
        }
        else if (BuyWith == Currency.COINS)
        {
            if (InventoryController.Instance._coins >= Price)
            {
                GameEvents.OnCoinBalanceChanged((int)Price * -1);
                Buy();
            }
            else
            {
                if (NotEnough != null)
                {
                    NotEnough.enabled = true;
                    NotEnough.ResetToBeginning();
                    NotEnough.PlayForward();
                }
            }
        }
    }

    private void OnDisable()
    {
        if (NotEnough != null)
        {
            // Resetting alpha to zero keeps the warning hidden when the button is shown again.
            NotEnough.value = 0;
        }
    }

    private void Buy()
    {
        // The key is "Vehicle" plus the enum name, such as VehicleLOADER, which ObjectivePanel
        // reads to decide whether a mission can be played.
        PlayerPrefs.SetInt("Vehicle" + Vehicle, 1);
        GameEvents.VehicleBought(Vehicle);
    }
}

/*
 * Static events for energy changes: EnergyWon and EnergyLost pass an amount and a bar id to every
 * subscriber, or do nothing when none is subscribed.
 */
using System;
using UnityEngine;

public class EnergySystemEvents
{
    public static Action<int, int> OnEnergyWon;
    public static Action<int, int> OnEnergyLost;
    

    public static void EnergyWon(int amountEnergy, int barId)
    {
        if (OnEnergyWon != null)
        {
            OnEnergyWon(amountEnergy, barId);
        }
    }

    public static void EnergyLost(int amountEnergy, int barId)
    {
        if (OnEnergyLost != null)
        {
            OnEnergyLost(amountEnergy, barId);
        }
    }
}

/*
 * Clicking this object reports one unit of energy lost from bar BarId.
 */
using UnityEngine;

public class DecreaseEnergyOnClick : MonoBehaviour {

    public int BarId;


    void OnClick()
    {
        EnergySystemEvents.EnergyLost(1, BarId);
    }
}

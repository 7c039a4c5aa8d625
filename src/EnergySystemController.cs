/*
 * Only holds an Inspector-assigned array of energy bars.
 */
using UnityEngine;

public class EnergySystemController : MonoBehaviour
{
    public EnergyBar[] Bars;
}

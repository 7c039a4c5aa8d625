/*
 * Keeps an energy count between 0 and MaxEnergy, saved in PlayerPrefs under "Energy" plus Id and
 * shown on a label. The EnergySystemEvents won and lost events reach every bar, and only the bar
 * whose Id matches changes.
 */
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
    public int Id;
    public int MaxEnergy = 5;
    public UILabel Label;
    public int Energy;

    private void Awake()
    {
        Energy = PlayerPrefs.GetInt("Energy" + Id, MaxEnergy);
    }

    private void Start()
    {
        Label.text = Energy.ToString();
    }

    private void OnEnable()
    {
        EnergySystemEvents.OnEnergyWon += EnergyWon;
        EnergySystemEvents.OnEnergyLost += EnergyLost;
    }

    private void OnDisable()
    {
        EnergySystemEvents.OnEnergyWon -= EnergyWon;
        EnergySystemEvents.OnEnergyLost -= EnergyLost;
    }

    private void EnergyWon(int amount, int barId)
    {
        ChangeEnergy(amount, barId);
    }

    private void EnergyLost(int amount, int barId)
    {
        ChangeEnergy(-amount, barId);
    }

    private void ChangeEnergy(int amount, int barId)
    {
        if (barId == Id)
        {
            // Example with MaxEnergy 5: 4 plus 3 gives 5, and 2 minus 9 gives 0.
            Energy = Mathf.Clamp(Energy + amount, 0, MaxEnergy);
            PlayerPrefs.SetInt("Energy" + Id, Energy);
            Label.text = Energy.ToString();
        }
    }
}

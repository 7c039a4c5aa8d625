using UnityEngine;

public class ContractCompletedPanel : MonoBehaviour 
{
	public UILabel CashLabel;
	public UILabel CoinsLabel;
    public UILabel XpLabel;

	// Use this for initialization
	void Start () 
    {
		
	}

	// Update is called once per frame
	void Update () 
    {
		
	}

    /// <summary>
    /// Fills the reward labels from the mission. dto must not be null.
    /// </summary>
    public void SetUpPanel(MissionDTO dto)
    {
        CashLabel.text = dto.CashReward.ToString();
        CoinsLabel.text = dto.CoinReward.ToString();
        XpLabel.text = dto.Xp.ToString();
    }
}

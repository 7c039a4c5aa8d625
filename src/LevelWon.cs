/*
 * Fills the win panel from the finished mission's rewards and shows it. It marks contracts 1 and 3
 * as completed in PlayerPrefs by level number, and keeps the mission data so GoToMenu can hand it
 * back to the menu scene.
 */
using UnityEngine;

public class LevelWon : MonoBehaviour 
{
    public GameObject Container;
    public UILabel Cash;
    public UILabel Coin;
    public UILabel XP;
    public UILabel TimeToWait;
    private MissionDTO _dto;
    void OnEnable()
    {
        GameEvents.OnLevelCompleted += LevelCompleted;
    }
    void OnDisable()
    {
        GameEvents.OnLevelCompleted -= LevelCompleted;
    }

    public void LevelCompleted(MissionDTO dto)
    {
        _dto = dto;
        Cash.text = dto.CashReward.ToString();
        Coin.text = dto.CoinReward.ToString();
        if (dto.LevelNumber == 0)
        {
            PlayerPrefs.SetInt("contract1completed", 1);
        }
        else if(dto.LevelNumber == 2)
        {
            PlayerPrefs.SetInt("contract3completed", 1);
        }
        XP.text = dto.Xp.ToString();

        if (dto.MinutesToCompletion > 0)
        {
            // TimeToWait's existing text serves as the format string, so its {0} receives the
            // minutes; a later call formats the already-filled text.
            TimeToWait.text = string.Format(TimeToWait.text, dto.MinutesToCompletion);
        }
        else
        {
            TimeToWait.text = "Excellent! Let's go back and collect the reward";
        }
        Container.SetActive(true);
    }

    public void GoToMenu()
    {
        GeneralEventSystem.Instance.LoadLevelWithConfig("Menu", _dto);
    }
}

/*
 * Adds won XP to a saved total and stores the level as one plus each full 1000 XP, so a total of
 * 2500 gives level 3.
 */
using UnityEngine;

public class UserLevelController : MonoBehaviour
{
    private void OnEnable()
    {
        UserLevelEvents.OnXpWon += XpWon;
    }

    private void OnDisable()
    {
        UserLevelEvents.OnXpWon -= XpWon;
    }

    private void XpWon(int xp)
    {
        int total = PlayerPrefs.GetInt("UL_TotalXp", 0) + xp;
        PlayerPrefs.SetInt("UL_TotalXp", total);
        PlayerPrefs.SetInt("UL_CurrentLevel", 1 + total / 1000);
    }
}

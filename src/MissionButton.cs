/*
 * Map button for one mission: its Timer counts down and then raises the MapEvents
 * mission-completed event. A click on a won mission with time left opens a SpeedUpPanel under the
 * UI root; any other click asks for the objectives.
 */
using System;
using UnityEngine;

public class MissionButton : MonoBehaviour
{
    public MissionDTO Dto = new MissionDTO();
    public string SceneName;
    public Timer Timer;
    public GameObject SpeedUpPanel;

    public void ActivateTimer(DateTime start, TimeSpan timeLeft)
    {
        Timer.StartTimer(timeLeft, () => MapEvents.MissionCompleted(Dto));
    }

    private void OnClick()
    {
        if (Dto.LevelWon && Timer.TimeLeft > TimeSpan.Zero)
        {
            GameObject panel = NGUITools.AddChild(transform.root.gameObject, SpeedUpPanel);
            panel.GetComponent<SpeedUpPanel>().SetUp(Dto, Timer.TimeLeft);
        }
        else
        {
            GameEvents.ShowObjectives(this);
        }
    }
}

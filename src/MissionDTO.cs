/*
 * Serializable mission data, handed to a scene on load as an ISceneDTO and carried by completion
 * events.
 */
using System;

[Serializable]
public class MissionDTO : ISceneDTO
{
    public string SceneName;
    public Step[] Steps;
    public int LevelNumber;
    public int SpawnPosition;
    public bool LevelWon;
    public DateTime StartingTime;
    public int MinutesToCompletion;
    public float TimeToDoTheTask;
    public int CoinReward;
    public int CashReward;
    public int Xp;
}

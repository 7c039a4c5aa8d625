/*
 * Keeps three construction missions on a map, saved between sessions. At startup it loads each
 * mission from a file in persistent storage, or generates a new one if the file is missing. It
 * then places each as a button at a free spawn point and saves the list back. When a level reports
 * its result, the matching button gets the outcome and starts a completion timer. It also
 * schedules a push notification. Finishing a mission grants its rewards, removes it and generates
 * a replacement. A PlayerPrefs counter numbers missions across sessions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bigfoot;
using UnityEngine;

public class MapController : MonoBehaviour {


    public GameObject[] SpawnPoints;
    public GameObject MissionParent;

    public GameObject MissionPrefab;

    public MissionDTO[] FirstMissions;
    public GameObject ContractWonPanel;
    public SendPushRequest PushRequest;
    /// <summary>
    /// Missions shown on the map, in the order that SaveLastMissions writes them to files mission0,
    /// mission1 and so on.
    /// </summary>
    private List<MissionDTO> _currentMissions;
    private bool isLoading;

    private int _missionNumber;
    private int _userLevel;

    void Awake() {
        // Resets the time scale on entering the map, so timers and WaitForEndOfFrame loops run
        // even if an earlier scene changed it.
        Time.timeScale = 1;
        _userLevel = PlayerPrefs.GetInt("UL_CurrentLevel", 1);
        _missionNumber = PlayerPrefs.GetInt("LastMissionNumber", 0);
    }

	void Start () {
        PlayerPrefs.SetInt("Vehicle" + MissionType.STEAMROLLER, 1);
        LoadLastMissions();
	}

    /// <summary>
    /// Each missing file is replaced by a generated mission. A won mission whose timer has run out
    /// is completed at once, which also generates its replacement. The files are then rewritten in
    /// list order.
    /// </summary>
    private void LoadLastMissions() {
        Debug.Log("starting LoadLastMissions");
        _currentMissions = new List<MissionDTO>();
        for (int i = 0; i < 3 ; i++) {
            MissionDTO dto  = Serializer.LoadSerializableObjectFromFile<MissionDTO>(Application.persistentDataPath + string.Format("/mission{0}", i));
            if (dto != null) {
                _currentMissions.Add(dto);
                GameObject missionGO = NGUITools.AddChild(MissionParent, MissionPrefab);
                MissionButton button = missionGO.GetComponent<MissionButton>();
                button.Dto = dto;
                button.SceneName = dto.SceneName;
                missionGO.transform.position = SpawnPoints[button.Dto.SpawnPosition].transform.position;
                if (dto.LevelWon) {
                    DateTime startingTime = button.Dto.StartingTime;
                    // Example: 10 minutes to completion and 4 minutes since StartingTime leave a 6
                    // minute timer.
                    TimeSpan diff = (DateTime.Now - startingTime);
                    if (diff.TotalMinutes >= button.Dto.MinutesToCompletion) {
                        CompleteMission(dto);
                    } else {
                        button.ActivateTimer(startingTime, (new TimeSpan(0, button.Dto.MinutesToCompletion, 0) - diff));
                    }
                }
            } else {
                GenerateMission();
            }
        }
        Debug.Log("ending LoadLastMissions");
        SaveLastMissions();
    }

    /// <summary>
    /// Buttons are matched by object reference, so only a dto held by a button in the map completes
    /// and pays out. A replacement is generated and saved in every case.
    /// </summary>
    public void CompleteMission(MissionDTO dto) {
        _currentMissions.Remove(dto);
        for (int i = 0; i < MissionParent.transform.childCount; i++) {
            Transform t = MissionParent.transform.GetChild(i);
            if (t.GetComponent<MissionButton>().Dto == dto) {
                GameEvents.CoinBalanceChanged(dto.CoinReward);
                GameEvents.CashBalanceChanged(dto.CashReward);
                UserLevelEvents.XpWon(dto.Xp);
                GameObject go = NGUITools.AddChild(transform.parent.gameObject, ContractWonPanel);
                go.GetComponent<ContractCompletedPanel>().SetUpPanel(dto);
                NGUITools.Destroy(t);
                break;
            }
        }
        GenerateMission();
        SaveLastMissions();

    }

    /// <summary>
    /// The prefab's own Dto is used until ConfigureMissionFromArray replaces it. Missions below
    /// FirstMissions.Length come from that array, and later ones are generated from the player
    /// level.
    /// </summary>
    public void GenerateMission() {
        GameObject go = NGUITools.AddChild(MissionParent, MissionPrefab);
        MissionButton button = go.GetComponent<MissionButton>();
        button.Dto.LevelNumber = _missionNumber;
        if(_missionNumber < FirstMissions.Length) {
            ConfigureMissionFromArray(button);
        }
        else {
            ConfigureMissionBasedOnUserLevel(button);
        }
        button.Dto.SpawnPosition = GetSpawnPosition();
        go.transform.position = SpawnPoints[button.Dto.SpawnPosition].transform.position;
        _currentMissions.Add(button.Dto);
        // The counter is saved at once, so a restart never reuses a LevelNumber.
        _missionNumber++;
        PlayerPrefs.SetInt("LastMissionNumber", _missionNumber);
    }

    private void ConfigureMissionFromArray(MissionButton button) {
        MissionDTO dto = FirstMissions[_missionNumber];
        button.Dto = dto;
        button.SceneName = dto.SceneName;
    }

    private void ConfigureMissionBasedOnUserLevel(MissionButton button) {
        // Difficulty grows with the log of the level: level 1 gives 1, and level 4 gives 3. So
        // MinutesToCompletion is 10 or 30, and TimeToDoTheTask is 270 or 210.
        float medi = 1 + Mathf.Log(_userLevel, 2);
        MissionDTO dto = button.Dto;
        dto.LevelNumber = _missionNumber;
        dto.MinutesToCompletion = ((int) medi*10);
        // Unity's integer Random.Range excludes its maximum, so this gives 1 or 2 steps, and the
        // vehicle pick below is 0 to 4.
        dto.Steps = new Step[UnityEngine.Random.Range(1, 3)];
        bool hasSteamroller = false;
        for (int j = 0; j < dto.Steps.Length; j++) {
            Step s = new Step();
            int a = UnityEngine.Random.Range(0, 5);
            if (a == 0) {
                s.TypeVehicle = MissionType.LOADER;
                s.Amount = UnityEngine.Random.Range(1, (int) (medi*3));
            }
            else if (a == 1) {
                s.TypeVehicle = MissionType.MIXER;
                s.Amount = UnityEngine.Random.Range(1, (int) (medi*3))*400;
            }
            else if (a == 2) {
                s.TypeVehicle = MissionType.STEAMROLLER;
                s.Amount = UnityEngine.Random.Range(2, (int) (medi*5));
            }
            if (a == 3) {
                s.TypeVehicle = MissionType.EXCAVATOR;
                s.Amount = UnityEngine.Random.Range(1, (int) (medi*3))*100;
            }
            if (a == 4) {
                s.TypeVehicle = MissionType.CRANE;
                s.Amount = UnityEngine.Random.Range(1, (int) (medi*2));
            }
            dto.TimeToDoTheTask = 300 - (30*medi);
            dto.Steps[j] = s;
            if (a == 2) {
                hasSteamroller = true;
            }
        }
        dto.CoinReward = UnityEngine.Random.Range(1, 4*(int) medi);
        dto.CashReward = UnityEngine.Random.Range(1000, (int) (1000*medi));
        dto.Xp = UnityEngine.Random.Range(500, (int) (500*medi));
        if (hasSteamroller) {
            // A steamroller step always uses Level2; other missions pick either scene with equal
            // odds.
            dto.SceneName = "Level2";
        }
        else {
            int n = UnityEngine.Random.Range(0, 2);
            if (n == 0) {
                dto.SceneName = "Level1";
            }
            else {
                dto.SceneName = "Level2";
            }
        }
        button.SceneName = dto.SceneName;
    }

    private void SaveLastMissions() {
        int i = 0;
        foreach (MissionDTO dto in _currentMissions) {
            Serializer.SaveSerializableObjectToFile(dto, Application.persistentDataPath + string.Format("/mission{0}", i));
            i++;
        }
    }

    /// <summary>
    /// The -1 start forces at least one draw. Draws repeat until no current mission already holds
    /// that spawn index.
    /// </summary>
    private int GetSpawnPosition() {
        int randomPos = -1;
        while (_currentMissions.Exists(item => item.SpawnPosition == randomPos) || randomPos == -1) {
            randomPos = UnityEngine.Random.Range(0, SpawnPoints.Length);
        }
        return randomPos;
    }

    /// <summary>
    /// Called when a level finishes loading with its config. The config is cast to MissionDTO, so
    /// the map expects mission configs here.
    /// </summary>
    private void MissionEnded(ISceneDTO obj) {
        StartCoroutine(SetUpWonMission((MissionDTO)obj));
    }

    private IEnumerator SetUpWonMission(MissionDTO dto) {
        // A result can arrive before LoadLastMissions has filled the list, so this waits frame by
        // frame.
        while (_currentMissions == null || _currentMissions.Count <= 0) {
            yield return new WaitForEndOfFrame();
            Debug.Log("=============== WAITING FOR MISSIONS TO LOAD ===============");
        }
        for (int i = 0; i < MissionParent.transform.childCount; i++) {
            Transform t = MissionParent.transform.GetChild(i);
            MissionButton button = t.GetComponent<MissionButton>();
            // The result matches its button by LevelNumber, not by reference, because the level
            // works on its own copy. Only a won result starts the timer and the push.
            if (button.Dto.LevelNumber == dto.LevelNumber) {
                button.Dto.Steps = dto.Steps;
                if (dto.LevelWon) {
                    button.Dto.LevelWon = dto.LevelWon;
                    DateTime startingTime = DateTime.Now;
                    button.ActivateTimer(startingTime, new TimeSpan(0, button.Dto.MinutesToCompletion, 0));
                    button.Dto.StartingTime = startingTime;
                    if (dto.MinutesToCompletion > 0) {
                        StartCoroutine(SendPush(dto));
                    }
                }
                break;
            }
        }
        SaveLastMissions();
    }

    IEnumerator SendPush( MissionDTO dto ) {
        yield return new WaitForEndOfFrame();
        PushRequest.SendAfterMinutes = dto.MinutesToCompletion;
        // Disabling and re-enabling makes Unity call the component's OnDisable and OnEnable again,
        // with the new delay set.
        PushRequest.enabled = false;
        PushRequest.enabled = true;
    }

    /// <summary>
    /// Subscriptions are paired with OnDisable, so a disabled map gets no events.
    /// </summary>
    void OnEnable() {
        GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent += MissionEnded;
        MapEvents.OnMissionCompleted += CompleteMission;
    }

    void OnDisable() {
        GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent -= MissionEnded;
        MapEvents.OnMissionCompleted -= CompleteMission;
    }
}

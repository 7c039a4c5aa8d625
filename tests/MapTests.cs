using System.Linq;
using Bigfoot;
using Facebook;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
    // 1: three contracts, the starters first, each on its own spawn point, saved and shown again on a second start.
    [Fact]
    public void MapShowsThreeSavedContracts()
    {
        Load("Menu");
        MissionButton[] first = Contracts();
        Assert.Equal(new[] { MissionType.STEAMROLLER, MissionType.LOADER, MissionType.MIXER }, Vehicles());
        Assert.Equal(3, first.Select(b => b.Dto.SpawnPosition).Distinct().Count());
        Assert.All(first, b => Assert.Equal(Find<MapController>("Map").SpawnPoints[b.Dto.SpawnPosition].transform.position, b.transform.position));
        Restart();
        Assert.Equal(first.Select(b => b.Dto.SpawnPosition + b.SceneName), Contracts().Select(b => b.Dto.SpawnPosition + b.SceneName));
        Assert.Equal(new[] { MissionType.STEAMROLLER, MissionType.LOADER, MissionType.MIXER }, Vehicles());
    }

    // 2: a tap shows the steps and rewards; Play needs every vehicle of the contract.
    [Fact]
    public void TapShowsObjectivesAndPlayNeedsTheVehicles()
    {
        Load("Menu");
        var panel = Find<ObjectivePanel>("Objectives");
        Run("tap Mission");
        StepUI step = Find<StepUI>("Step");
        Assert.Equal(new[] { "steamroller", "Make 3 roads", "open" }, new[] { step.VehicleImage.sprite2D.name, step.Description, step.CompletedImage.sprite2D.name });
        Assert.Equal(new[] { "1", "1000" }, new[] { Text("CoinReward"), Text("CashReward") });
        Assert.True(Find<UIButton>("Play").isEnabled);
        Assert.False(panel.RequiredLabel.activeSelf);
        Run("tap Mission#2");
        Assert.Equal(1, panel.Grid.transform.childCount);
        Assert.Equal("Get 3 boxes to the target destination", Find<StepUI>("Step").Description);
        Assert.False(Find<UIButton>("Play").isEnabled);
        Assert.True(panel.RequiredLabel.activeSelf);
    }

    // 3: Play loads the contract's level with its MissionDTO behind the loading screen.
    [Fact]
    public void PlayLoadsTheContractLevel()
    {
        Load("Menu");
        Run("tap Mission");
        MissionDTO dto = Contracts()[0].Dto;
        Commands.Find("Play").SendMessage("OnClick");
        Assert.True(Commands.Find("LoadingImage").activeSelf);
        Run("wait 0.2");
        Assert.Equal("Level2", Engine.SceneName);
        Assert.Same(dto, Find<GameController>("GameController")._dto);
        Assert.Equal("0/3", Text("Count"));
    }

    // 4: a won contract waits on its button's timer, its start is saved and the payout notice is sent.
    [Fact]
    public void WonContractWaitsAndSendsThePayoutNotice()
    {
        int pushes = Pushes();
        MissionButton loader = WinLoader();
        Assert.Equal(MissionType.LOADER, loader.Dto.Steps[0].TypeVehicle);
        Assert.True(loader.Dto.LevelWon);
        Assert.False(Contracts()[0].Dto.LevelWon);
        Assert.Equal("05:00", loader.Timer.Label.text);
        MissionDTO saved = Slot();
        Assert.True(saved.LevelWon);
        Assert.Equal(loader.Dto.StartingTime, saved.StartingTime);
        lock (Push.Received)
        {
            Assert.Equal(pushes + 1, Push.Received.Count);
            Assert.Contains("\"send_after\": \"" + saved.StartingTime.AddMinutes(5).ToString("ddd MMM dd yyyy HH:mm"), Push.Received.Last());
        }
    }

    // 5: the payout is paid once and shown, a new contract takes the slot, XP raises the saved level.
    [Fact]
    public void WonContractPaysOnceAndIsReplaced()
    {
        PlayerPrefs.SetInt("UL_TotalXp", 600);
        Load("Menu");
        int pushes = Pushes();
        Run("tap Mission", "tap Play", "wait 0.2", "enter Roller Road", "enter Roller Road#2", "enter Roller Road#3", "wait 0.1", "tap WonToMenu", "wait 1");
        Assert.Equal(new[] { "1000", "1", "500" }, new[] { Text("PaidCash"), Text("PaidCoins"), Text("PaidXp") });
        Assert.Equal(new[] { 1, 1000, 2 }, new[] { PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("Cash"), PlayerPrefs.GetInt("UL_CurrentLevel") });
        Assert.Equal(new[] { MissionType.LOADER, MissionType.MIXER, MissionType.EXCAVATOR }, Vehicles());
        Assert.Equal(pushes, Pushes());
        Restart();
        Assert.Equal(new[] { MissionType.LOADER, MissionType.MIXER, MissionType.EXCAVATOR }, Vehicles());
        Assert.Equal(1, PlayerPrefs.GetInt("Coins"));
    }

    // 6: a waiting contract opens the speed-up with its time and price; no video, and sign-in is refused.
    [Fact]
    public void WaitingContractOpensSpeedUp()
    {
        MissionButton loader = WinLoader();
        Run("tap Mission#2");
        Assert.Equal(loader.Timer.Label.text, Text("SpeedUpTimer"));
        Assert.Equal("34", Text("Price"));
        Run("tap WatchVideo", "tap Invite");
        Assert.Contains("NO VIDEO AD", Output.ToString());
        Assert.Contains("sign-in is not available", Output.ToString());
        Assert.True(Contracts()[1].Dto.LevelWon);
        Assert.True(Commands.Find("SpeedUp").activeSelf);
    }

    // LoadLastMissions: a saved wait resumes with what is left, or pays at once when it has passed.
    [Fact]
    public void SavedWaitResumesOrPays()
    {
        WinLoader();
        Shift(2);
        Restart();
        Assert.True(Contracts()[1].Dto.LevelWon);
        Assert.Equal("03:00", Contracts()[1].Timer.Label.text);
        Shift(4);
        Restart();
        Assert.Equal("2", Text("PaidCoins"));
        Assert.Equal(2, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(new[] { MissionType.STEAMROLLER, MissionType.EXCAVATOR, MissionType.MIXER }, Vehicles());
        Assert.DoesNotContain(Contracts(), b => b.Dto.LevelWon);
    }

    // GenerateMission: the starters in order, then contracts made from the saved level; a road step sends one to Level2 (seed 4 draws one).
    [Fact]
    public void StartersFirstThenContractsFromTheLevel()
    {
        Engine.Reset(4);
        PlayerPrefs.SetInt("LastMissionNumber", 4);
        PlayerPrefs.SetInt("UL_CurrentLevel", 4);
        Load("Menu");
        MissionButton[] contracts = Contracts();
        Assert.Equal(MissionType.CRANE, contracts[0].Dto.Steps[0].TypeVehicle);
        Assert.Equal(20, contracts[0].Dto.MinutesToCompletion);
        Assert.Equal(new[] { 4, 5, 6 }, contracts.Select(b => b.Dto.LevelNumber));
        foreach (MissionDTO dto in contracts.Skip(1).Select(b => b.Dto))
        {
            Assert.Equal(30, dto.MinutesToCompletion);
            Assert.Equal(210f, dto.TimeToDoTheTask);
            Assert.InRange(dto.Steps.Length, 1, 2);
            Assert.InRange(dto.CoinReward, 1, 11);
            Assert.InRange(dto.CashReward, 1000, 2999);
            Assert.InRange(dto.Xp, 500, 1499);
            Assert.True(dto.SceneName == "Level2" || dto.Steps.All(s => s.TypeVehicle != MissionType.STEAMROLLER));
        }
        Assert.Equal(7, PlayerPrefs.GetInt("LastMissionNumber"));
    }

    // SpeedUpPanel: the price follows the time left; too few coins do nothing, enough end the contract.
    [Fact]
    public void SpeedUpPriceAndCoins()
    {
        PlayerPrefs.SetInt("Coins", 30);
        WinLoader();
        Run("tap Mission#2", "tap PayCoins");
        Assert.Equal("34", Text("Price"));
        Assert.Equal(30, PlayerPrefs.GetInt("Coins"));
        Assert.True(Contracts()[1].Dto.LevelWon);
        Run("wait 61");
        Assert.Equal("28", Text("Price"));
        Run("tap PayCoins");
        Assert.Equal(30 - 28 + 2, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("2", Text("PaidCoins"));
        Assert.DoesNotContain(Contracts(), b => b.Dto.LevelWon);
    }

    // SpeedUpPanel.InviteCallback: only an answer with a non-empty "to" list ends the contract.
    [Fact]
    public void InviteEndsTheContractOnlyWithFriends()
    {
        WinLoader();
        FB.IsLoggedIn = true;
        Run("tap Mission#2");
        foreach (string answer in new[] { "", "not json", "{\"request\":\"1\"}", "{\"request\":\"1\",\"to\":[]}" })
        {
            FB.AppRequestAnswer = answer;
            Run("tap Invite");
            Assert.True(Contracts()[1].Dto.LevelWon);
        }
        FB.AppRequestAnswer = "{\"request\":\"1\",\"to\":[\"42\",\"43\"]}";
        Run("tap Invite");
        Assert.Equal("600", Text("PaidXp"));
        Assert.DoesNotContain(Contracts(), b => b.Dto.LevelWon);
    }

    static MissionButton[] Contracts()
    {
        return Commands.Find("Missions").GetComponentsInChildren<MissionButton>();
    }

    static MissionType[] Vehicles()
    {
        return Contracts().Select(b => b.Dto.Steps[0].TypeVehicle).ToArray();
    }

    static int Pushes()
    {
        lock (Push.Received)
        {
            return Push.Received.Count;
        }
    }

    // Wins the second contract (the loader's) and goes back to the map.
    static MissionButton WinLoader()
    {
        PlayerPrefs.SetInt("VehicleLOADER", 1);
        Load("Menu");
        Run("tap Mission#2", "tap Play", "wait 0.2", "enter Box Zone", "enter Box#2 Zone", "enter Box#3 Zone", "wait 0.1", "tap WonToMenu", "wait 0.2");
        return Contracts()[1];
    }

    static void Restart()
    {
        Assert.Empty(Engine.Errors);
        Engine.Reset();
        Load("Menu");
        Engine.Frame();
    }

    static MissionDTO Slot()
    {
        return Serializer.LoadSerializableObjectFromFile<MissionDTO>(Application.persistentDataPath + "/mission1");
    }

    // Moves the saved start of the won contract (slot 1) some minutes back.
    static void Shift(int minutes)
    {
        MissionDTO dto = Slot();
        dto.StartingTime = dto.StartingTime.AddMinutes(-minutes);
        Serializer.SaveSerializableObjectToFile(dto, Application.persistentDataPath + "/mission1");
    }
}

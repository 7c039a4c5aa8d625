using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityStandardAssets.Cameras;
using Xunit;

public class LevelTests : GameTest
{
    // 1. Level building: each step's scenery on its own free slots, area objectives from the amounts, the first machine followed.
    [Fact]
    public void BuildsTheSceneryOfEveryStep()
    {
        Play("Level2", Job(MissionType.LOADER, 2), Job(MissionType.STEAMROLLER, 3), Job(MissionType.MIXER, 4), Job(MissionType.EXCAVATOR, 3), Job(MissionType.CRANE, 1));
        Assert.Equal(new[] { 2, 3, 1, 1, 21, 1 }, new[] { "Box", "Road", "Arrow\\d", "Mountain", "Streets\\d+", "CraneBox" }.Select(Count));
        Assert.Equal(new[] { 2, 4, 3, 1 }, new[] { "Zone", "Arrow0", "Can", "Zone#2" }.Select(n => Find<ActionArea>(n).MaterialObjective));
        Assert.Equal(4, new[] { "Box", "Pit", "DirtPile", "Container" }.Select(n => Commands.Find(n).transform.root.position).Distinct().Count());
        Assert.Equal(10, Count("Grass\\d+"));
        Assert.Equal(Commands.Find("Loader").transform, Find<FreeLookCam>("Cameras").Target);
        Assert.Contains("HUD/Objective [objective icon loader]\n  HUD/Objective/Count: \"0/2\"", Show());
    }

    // 2. Progress: each accepted unit counts on the objective; the area at its objective finishes the step.
    [Fact]
    public void CountsUnitsUntilTheAreaIsDone()
    {
        Play("Level1", Job(MissionType.LOADER, 2), Job(MissionType.MIXER, 400));
        Run("enter Box Zone");
        Assert.Equal("1/2", Text("Objective/Count"));
        Assert.Equal(1, Count("Loader"));
        Run("enter Box#2 Zone");
        Assert.Contains("HUD/Objective [objective icon mixer]\n  HUD/Objective/Count: \"0/400\"", Show());
    }

    // 3. Steps: the banner shows for its time, the machine goes and the next one comes under the camera.
    [Fact]
    public void AFinishedStepShowsTheBannerAndSwapsTheMachine()
    {
        Assert.DoesNotContain("Step completed!", Play2Steps());
        Run("enter Roller Road", "enter Roller Road#2", "wait 0.5");
        Assert.Contains("Step completed!", Show());
        Assert.Equal(0, Count("Steamroller"));
        Assert.Equal(Commands.Find("Crane").transform, Find<FreeLookCam>("Cameras").Target);
        Run("wait 1");
        Assert.Contains("Step completed!", Show());
        Run("wait 1");
        Assert.DoesNotContain("Step completed!", Show());
    }

    // 4. Win from the map: the loading image, the won panel's rewards and wait, the contract flag, Menu takes the contract back and pays it.
    [Fact]
    public void WinningAMapContractShowsTheRewards()
    {
        Load("Menu");
        Run("tap Mission");
        Commands.Find("Play").SendMessage("OnClick");
        Assert.True(Find<LoadingScreen>("Loading").Image.activeSelf);
        Run("wait 0.2", "enter Roller Road", "enter Roller Road#2", "enter Roller Road#3");
        Assert.Equal(new[] { "1000", "1", "500", "Excellent! Let's go back and collect the reward" }, new[] { "Cash", "Coins", "XP", "Wait" }.Select(n => Text("WonPanel/" + n)));
        Assert.Equal(1, PlayerPrefs.GetInt("contract1completed", 0));
        Run("tap WonToMenu", "wait 0.2");
        string map = Show();
        Assert.Contains("ContractCompleted/PaidCash: \"1000\"", map);
        Assert.DoesNotContain("STEAMROLLER 3", map);
    }

    // 5. Loss: time runs out, the lost panel shows and the controls hide; Play again resumes; Menu keeps the finished step.
    [Fact]
    public void RunningOutOfTimeLosesTheLevel()
    {
        Play("Level2", Job(MissionType.CRANE, 1), Job(MissionType.STEAMROLLER, 2));
        Run("enter CraneBox Zone", "wait 239.8");
        Assert.Equal("00:01", Text("Timer"));
        Assert.NotEmpty(GUI.Drawn);
        Run("wait 0.2");
        Assert.Contains("HUD/Timer: \"00:00\"\n  HUD/Lost/LostMessage: \"Time is up!\"", Show());
        Assert.Empty(GUI.Drawn);
        Run("enter Roller Road", "enter Roller Road#2");
        Assert.False(Find<LevelWon>("LevelWon").Container.activeSelf);
        Run("tap PlayAgain", "wait 0.2");
        Assert.Equal(new[] { "04:00", "0/2" }, new[] { Text("Timer"), Text("Objective/Count") });
        Assert.Equal(1, Count("Steamroller"));
        Run("wait 240", "tap LostToMenu", "wait 0.2");
        Assert.Contains("[contract Level2: CRANE 1 done, STEAMROLLER 2;", Show());
    }

    // 6. Pause: time stops, the panel shows and the controls hide; Resume restores them; Menu from pause runs time.
    [Fact]
    public void PauseStopsTheLevel()
    {
        Play("Level2", Job(MissionType.STEAMROLLER, 2));
        Run("wait 1", "tap PauseButton", "wait 2");
        Assert.Equal("03:59", Text("Timer"));
        Assert.Contains("PauseMenu/Resume [button]", Show());
        Assert.Empty(GUI.Drawn);
        Assert.False(Find<BoxCollider>("PauseButton").enabled);
        Run("tap Resume", "wait 1");
        Assert.Equal("03:58", Text("Timer"));
        Assert.NotEmpty(GUI.Drawn);
        Assert.True(Find<BoxCollider>("PauseButton").enabled);
        Run("key Escape", "tap PauseToMenu", "wait 0.2");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.Equal(1f, Time.timeScale);
    }

    // GameController and InGameObjective resume after the finished steps, whose scenery is still placed.
    [Fact]
    public void ResumesAfterTheFinishedSteps()
    {
        Step done = Job(MissionType.LOADER, 2);
        done.IsCompleted = true;
        Play("Level2", done, Job(MissionType.CRANE, 3));
        Assert.Equal(new[] { 0, 1, 2 }, new[] { "Loader", "Crane", "Box" }.Select(Count));
        Assert.Contains("HUD/Objective [objective icon crane]\n  HUD/Objective/Count: \"0/3\"", Show());
    }

    // With fewer than two crane slots the crane's drop area goes on grass: for Level2's second crane step, whose boxes take
    // the last crane slot, and in Level1, which has none.
    [Fact]
    public void CraneAreaFallsBackToGrass()
    {
        Play("Level2", Job(MissionType.CRANE, 1), Job(MissionType.CRANE, 1));
        Assert.Equal(new[] { 50f, 50f }, new[] { "CraneBox", "CraneBox#2" }.Select(n => Commands.Find(n).transform.parent.position.z));
        Play("Level1", Job(MissionType.CRANE, 1));
        Run("enter CraneBox Zone");
        Assert.True(Find<LevelWon>("LevelWon").Container.activeSelf);
    }

    // A steamroller step longer than the free street slots asks for the tiles placed.
    [Fact]
    public void SteamrollerStepShrinksToTheStreetSlots()
    {
        Play("Level2", Job(MissionType.STEAMROLLER, 30));
        Assert.Equal("0/24", Text("Objective/Count"));
        Run(Enumerable.Range(1, 24).Select(i => "enter Roller Road#" + i).ToArray());
        Assert.True(Find<LevelWon>("LevelWon").Container.activeSelf);
    }

    // The steamroller needs every road tile; a tile ignores other materials and a second pass.
    [Fact]
    public void SteamrollerNeedsEveryRoadOnce()
    {
        Play2Steps();
        Run("enter CraneBox Road", "enter Roller Road", "enter Roller Road");
        Assert.Equal("1/2", Text("Objective/Count"));
        Assert.Equal(1, Count("Steamroller"));
        Run("enter Roller Road#2");
        Assert.Equal(new[] { 0, 1 }, new[] { "Steamroller", "Crane" }.Select(Count));
    }

    // A won level stops the timer, so running out of time afterwards doesn't also lose it.
    [Fact]
    public void AWonLevelCannotBeLost()
    {
        Play("Level2", Job(MissionType.CRANE, 1));
        Run("enter CraneBox Zone", "wait 241");
        string screen = Show();
        Assert.Contains("HUD/Timer: \"04:00\"", screen);
        Assert.Contains("WonPanel/WonToMenu [button]", screen);
        Assert.DoesNotContain("Time is up!", screen);
    }

    // LevelWon: only level numbers 0 and 2 set a contract flag; the minutes fill the wait's "{0}".
    [Theory]
    [InlineData(1, false)]
    [InlineData(2, true)]
    public void WonPanelSetsOnlyItsContractFlag(int level, bool flagged)
    {
        MissionDTO dto = Play("Level2", Job(MissionType.CRANE, 1));
        dto.LevelNumber = level;
        Run("enter CraneBox Zone");
        Assert.Equal("Your payment arrives in 5 minutes", Text("WonPanel/Wait"));
        Assert.Equal(new[] { false, flagged }, new[] { "contract1completed", "contract3completed" }.Select(PlayerPrefs.HasKey));
    }

    private string Play2Steps()
    {
        Play("Level2", Job(MissionType.STEAMROLLER, 2), Job(MissionType.CRANE, 1));
        return Show();
    }

    private string Show()
    {
        Output.GetStringBuilder().Clear();
        Run("show");
        return Output.ToString();
    }

    private static int Count(string name)
    {
        return Engine.Objects.Count(g => g.activeInHierarchy && Regex.IsMatch(g.name, "^" + name + "$"));
    }
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the engine afresh with its own save folder, the start's scenes and the push stand-in,
/// and fails if a game script threw.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected static readonly Stubs.PushServer Push = new Stubs.PushServer();
    protected readonly StringWriter Output = new StringWriter();
    readonly TextWriter _console = Console.Out;
    readonly string _dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dir);
        Engine.Reset();
        Facebook.FB.IsLoggedIn = false;
        Facebook.FB.AppRequestAnswer = string.Empty;
        Scenes.PushUrl = Push.Url;
        Scenes.Register();
        Console.SetOut(Output);
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        Assert.Empty(Engine.Errors);
        Engine.Reset();
        if (Directory.Exists(_dir))
        {
            Directory.Delete(_dir, true);
        }
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }

    protected static void Load(string scene)
    {
        Engine.Load(scene);
        Engine.Frame();
    }

    protected static T Find<T>(string name)
    {
        return Commands.Find(name).GetComponent<T>();
    }

    protected static string Text(string name)
    {
        return Find<UILabel>(name).text;
    }

    // Plays a contract of these steps in the scene, as the map's Play does.
    protected static MissionDTO Play(string scene, params Step[] steps)
    {
        var dto = new MissionDTO { SceneName = scene, Steps = steps, TimeToDoTheTask = 240, MinutesToCompletion = 5, CoinReward = 3, CashReward = 1200, Xp = 700 };
        GeneralEventSystem.Instance.LoadLevelWithConfig(scene, dto);
        Engine.Run(0.2f);
        return dto;
    }

    protected static Step Job(MissionType vehicle, int amount)
    {
        return new Step { TypeVehicle = vehicle, Amount = amount };
    }
}

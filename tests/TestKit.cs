using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example from a fresh PlayerPrefs file and drives it by its commands.</summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    readonly TextWriter stderr = Console.Error;
    protected readonly StringWriter output = new StringWriter();
    /// <summary>The game's log (standard error) during the test.</summary>
    protected readonly StringWriter log = new StringWriter();

    protected static GameManager Gm => GameManager.Instance;
    protected static BaseManager Player => Gm.bases[0];
    protected static BaseManager Bot => Gm.bases[1];
    protected static int Diamonds => GameController.Instance.diamond;

    protected GameTest()
    {
        Console.SetError(log);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Program.Setup();
    }

    /// <summary>Runs example commands (click, key, wait, show).</summary>
    protected void Run(params string[] commands)
    {
        foreach (var c in commands) Program.Execute(c, output);
    }

    /// <summary>What `show PATH` prints.</summary>
    protected static string Show(string path = "")
    {
        var w = new StringWriter();
        Program.Show(path, w);
        return w.ToString();
    }

    protected static T Get<T>(string path) => GameObject.Find(path).GetComponent<T>();
    protected static string T(string path) => Get<Text>(path).text;
    protected static bool Shown(string path) => GameObject.Find(path) != null;

    protected void NoExceptions() => Assert.DoesNotContain("Exception:", log.ToString());

    /// <summary>A daily mission as the menu keeps it; the battle's load restores it.</summary>
    protected static void Mission(string state, int amount, string target, int age, string time = "atThe")
    {
        foreach (var (k, v) in new[] { ("MissionState", state), ("MissionTarget", target), ("MissionTime", time) }) PlayerPrefs.SetString(k, v);
        foreach (var (k, v) in new[] { ("MissionAmout", amount), ("MissionAge", age), ("MissionCurrent", 0), ("MissonProgression", 1), ("RewardAmout", 12) })
            PlayerPrefs.SetInt(k, v);
    }

    /// <summary>Starts a battle as the menu's buttons do (mode, difficulty, scene 1), then the ready panel's war.</summary>
    protected void Battle(int difficulty = 0, GameMode mode = GameMode.Endless, bool war = true, int boss = 0)
    {
        if (!PlayerPrefs.HasKey("RewardAmout")) Mission("buildAtLeast", 4, "layersOfTurret", 7);
        Run("wait 0.1");
        GameController.Instance.ChoseGameMode(mode);
        GameController.Instance.ChooseDifficulty(difficulty);
        GameController.Instance.ChoseBoss(boss);
        GameController.Instance.ChangeScene(1);
        Run("wait 1");
        UnityEngine.Random.InitState(3);
        if (war) Run("click Canvas/Ready/Go");
    }

    /// <summary>Runs until the condition holds, at most the given game seconds.</summary>
    protected static bool Until(Func<bool> done, float seconds)
    {
        for (float end = Time.time + seconds; Time.time < end; Host.Frame())
            if (done()) return true;
        return done();
    }

    public virtual void Dispose()
    {
        Console.SetError(stderr);
        Host.Reset();
        File.Delete(prefs);
    }
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example from a fresh PlayerPrefs file and drives it by its commands.</summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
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

    public void Dispose()
    {
        Host.Reset();
        File.Delete(prefs);
    }
}

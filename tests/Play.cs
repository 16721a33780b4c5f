using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the scene tests: a fresh host with no saved values, the example's scenes, and the log captured.
/// </summary>
public abstract class Play : IDisposable {
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    [ModuleInitializer]
    internal static void SavedValuesInTemp() {
        var file = Path.Combine(Path.GetTempPath(), "tests-playerprefs-" + Environment.ProcessId + ".txt");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(file);
    }

    protected Play() {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Host.SetScenes(MenuScene.Build, LevelScene.Build, TestScreen.Build);
        Console.SetOut(log);
    }

    public void Dispose() { Console.SetOut(console); }

    protected string Log { get { return log.ToString(); } }

    /// <summary>Commands as typed at the start.</summary>
    protected void Run(params string[] lines) {
        foreach (var line in lines) Program.Run(line);
    }

    protected static T Find<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }
}

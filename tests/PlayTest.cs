using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine's state is static, as Unity's is: each test starts the game afresh, on prefs of its own.
public abstract class PlayTest : IDisposable
{
    /// <summary>
    /// Every test shares this one file, which is why parallel runs are disabled. The constructor
    /// deletes it so each test starts on empty prefs.
    /// </summary>
    static readonly string Prefs = Path.Combine(Path.GetTempPath(), "hill-climb-test-prefs.txt");
    static readonly TextWriter Out = Console.Out;
    protected readonly StringWriter Log = new StringWriter();

    protected PlayTest()
    {
        Environment.SetEnvironmentVariable("PLAYER_PREFS", Prefs);
        File.Delete(Prefs);
        // Ad messages are read back from this captured output. Dispose restores the console.
        Console.SetOut(Log);
        // A fixed seed keeps random outcomes, such as ads on pause, the same on every run.
        UnityEngine.Random.InitState(1);
        // Ads finish unless a test sets a "viewer" command.
        Advertisement.viewer = ShowResult.Finished;
    }

    protected static void Start(params string[] commands)
    {
        Program.Start();
        Do(commands);
    }

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            Program.Do(command);
        }
    }

    // From the menu through the garage into a run of the given level.
    protected static void StartRun(int level = 0)
    {
        Start("tap play", "tap levels", "tap level" + level);
    }

    public void Dispose()
    {
        Console.SetOut(Out);
    }
}

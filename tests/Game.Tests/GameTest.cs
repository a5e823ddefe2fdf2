// The base of the tests: a fresh engine, an empty PlayerPrefs folder and a scene loaded through the host's builders.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Log = new StringWriter();
    protected GameHost Host;
    readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Environment.SetEnvironmentVariable("GAME_DATA", data);
        Debug.Sink = (t, m) => Log.WriteLine(m);
    }

    /// <summary>Loads a scene in a fresh engine, seeding PlayerPrefs first when asked.</summary>
    protected void Load(string scene, Action seed = null)
    {
        PlayerPrefs.Reload();
        seed?.Invoke();
        Host = new GameHost(Log);
        Host.Start(scene);
    }

    protected void Run(params string[] commands) { foreach (var c in commands) Host.Run(c); }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_DATA", null);
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }
}

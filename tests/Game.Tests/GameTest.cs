// The base of the tests: a fresh engine, an empty PlayerPrefs folder and a scene loaded through the host's builders.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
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

    /// <summary>Loads a scene in a fresh engine and game, seeding PlayerPrefs first when asked.</summary>
    protected void Load(string scene, Action seed = null)
    {
        PlayerPrefs.Reload();
        seed?.Invoke();
        FreshStatics();
        Host = new GameHost(Log);
        Host.Start(scene);
    }

    /// <summary>
    /// The game keeps its state in statics: each test clears them and runs the static constructors again
    /// (twice, so one that reads another type's statics sees them set), as a new process would start.
    /// </summary>
    static unsafe void FreshStatics()
    {
        var types = typeof(SceneLoadController).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToList();
        var broken = new HashSet<Type>();
        foreach (var t in types)
            try { RuntimeHelpers.RunClassConstructor(t.TypeHandle); }
            catch (TypeInitializationException) { broken.Add(t); } // data the type loads that isn't shipped yet
        types.RemoveAll(broken.Contains);
        foreach (var t in types)
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        for (int pass = 0; pass < 2; pass++)
            foreach (var t in types.Where(t => t.TypeInitializer != null))
                try { ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
                catch (Exception) { } // it reads a type whose data isn't shipped yet, as it would in the game
    }

    protected void Run(params string[] commands) { foreach (var c in commands) Host.Run(c); }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_DATA", null);
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }
}

// The objects the engine's first scene holds and keeps for the whole run (DontDestroyOnLoad): analytics,
// game services, the main-thread dispatcher, the ad manager and the app pause/resume handlers.
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    static bool persistentMade;

    static Scenes() { Engine.OnReset += () => persistentMade = false; }

    static void Persistent()
    {
        if (persistentMade) return;
        persistentMade = true;
        Keep<LogModel>();
        Keep<StatisticsController>();
        Keep<GameServiceOption>();
        Keep<UnityMainThreadDispatcher>();
        Keep<WWGMADManager>();
        Keep<CheckApplicationExit>();
        // The break screen shown on a return from the background: a hidden canvas and a blank placeholder prefab.
        var resume = Keep<ApplicationExitResumeController>();
        Set(resume, "Canvas", UI("Canvas", resume.transform, false));
        Set(resume, "adBreakPrefab", Prefab(UI("AdBreak", null)));
    }

    static T Keep<T>() where T : Component
    {
        var go = Obj(typeof(T).Name);
        var c = go.AddComponent<T>();
        Object.DontDestroyOnLoad(go);
        return c;
    }
}

// Stand-in for the game engine's (UnityEngine) scene manager: a load destroys the old scene's objects (not the DontDestroyOnLoad ones) and calls the host's builder for the new scene.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly int handle;
        internal Scene(int handle) { this.handle = handle; }
        public string name => handle == -1 ? "DontDestroyOnLoad" : handle == SceneManager.activeHandle ? SceneManager.activeName : "";
        public bool IsValid() => handle != 0;
        public bool isLoaded => handle == -1 || handle == SceneManager.activeHandle;
        public int buildIndex => Array.IndexOf(SceneManager.BuildScenes, name);
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        /// <summary>The host's scene builders: makes the named scene's objects, false when there is no such scene.</summary>
        public static Func<string, bool> Builder = _ => false;
        /// <summary>The scene names in build order (for loads by index).</summary>
        public static string[] BuildScenes = Array.Empty<string>();
        internal static string activeName = "";
        internal static int activeHandle = 1;
        static string pending;
        static AsyncOperation pendingOp;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static int sceneCount => 1;

        static SceneManager()
        {
            Engine.OnEndOfFrame += () =>
            {
                if (pending == null) return;
                var name = pending; var op = pendingOp; pending = null; pendingOp = null;
                LoadNow(name);
                op?.Complete();
            };
            Engine.OnReset += () => { pending = null; pendingOp = null; activeName = ""; activeHandle = 1; sceneLoaded = null; sceneUnloaded = null; };
        }

        public static Scene GetActiveScene() => new Scene(activeHandle);
        public static Scene GetSceneByName(string name) => name == activeName ? GetActiveScene() : default;

        /// <summary>Loads at the end of this frame, as the engine does.</summary>
        public static void LoadScene(string sceneName) { pending = sceneName; pendingOp = null; }
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);
        public static void LoadScene(int index) => LoadScene(BuildScenes[index]);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            pending = sceneName; pendingOp = new AsyncOperation();
            return pendingOp;
        }
        public static AsyncOperation LoadSceneAsync(int index) => LoadSceneAsync(BuildScenes[index]);

        /// <summary>Unloads the current scene and builds the named one now.</summary>
        public static void LoadNow(string sceneName)
        {
            var old = GetActiveScene();
            Engine.UnloadScene();
            sceneUnloaded?.Invoke(old);
            activeName = sceneName;
            activeHandle = Engine.currentScene;
            Time.LevelLoaded();
            Engine.BeginLoad();
            bool known;
            try { known = Builder(sceneName); }
            finally { Engine.EndLoad(); }
            if (!known) Debug.LogWarning("Scene '" + sceneName + "' has no builder: it loads empty.");
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}

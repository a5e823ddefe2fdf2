/*
 * Hands out one shared loader, made on first request, that starts scenes loading in the
 * background.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes asynchronously.
/// </summary>
public class LoadSceneUtils
{
    private static LoadSceneUtils _instance;

    public static LoadSceneUtils GetInstance()
    {
        if (_instance == null)
        {
            _instance = new LoadSceneUtils();
        }
        return _instance;
    }

    /// <summary>
    /// The caller can poll the returned operation for progress.
    /// </summary>
    public AsyncOperation LoadAync(string sceneName)
    {
        return SceneManager.LoadSceneAsync(sceneName);
    }
}

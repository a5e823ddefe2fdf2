using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Loads the board of ColorPops' first-play lesson (rows of six numbers, 0 for an empty slot).
/// </summary>
public class LoadFirst
{
    private static LoadFirst instance;

    public static LoadFirst Instance => instance ?? (instance = new LoadFirst());

    public SceneModel Scene { get; } =
        JsonConvert.DeserializeObject<SceneModel>(Resources.Load<TextAsset>("Json/Pops/firstScene").text);
}

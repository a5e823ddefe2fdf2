/*
 * Holds one record naming an asset bundle, the object to load from it and its game type, set in
 * the inspector and read through read-only properties.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable and not a component, so instances are edited as fields of another serialized
/// object.
/// </summary>
[System.Serializable]
public class GameDateAssetBundle
{
    static GameDateAssetBundle Instance;
    
    [SerializeField] string nameOfAssetBundle;
    [SerializeField] string nameOfObjectToLoad;
    [SerializeField] ApplicationModel.GameType gameType;

    List<GameDateAssetBundle> GameDateAssetBundleList;

    int ABTest;

    public static void GetInstance()
    {
        if(Instance == null)
        {
        }
    }

    public string NameOfAssetBundle { 
        get 
        {
            return nameOfAssetBundle;
        } 
    }
    public string NameOfObjectToLoad {
        get 
        {
            return nameOfObjectToLoad;
        }
    }
    public ApplicationModel.GameType GameType {
        get 
        {
            return gameType;
        }
    }
}

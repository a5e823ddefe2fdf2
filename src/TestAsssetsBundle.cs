/*
 * Loads one JSON TextAsset from each listed asset bundle under the data folder, parses it as a
 * list of LapsBornInfo and logs the first entry. Start launches one coroutine per list entry, so
 * the bundles load side by side.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO;

public class TestAsssetsBundle : MonoBehaviour {

    [SerializeField]
    private List<GameDateAssetBundle> assetBundleList;
   

    void Start()
    {
        
        foreach (var assetBundle in assetBundleList)
        {
            StartCoroutine(LoadAsset(assetBundle.NameOfAssetBundle, assetBundle.NameOfObjectToLoad, assetBundle.GameType));
        }
        
    }


    /// <summary>
    /// 加载Asset 从Asset Bundle
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadAsset(string assetBundleName, string objectNameToLoad, ApplicationModel.GameType gameType)
    {
        // For a bundle named "laps" the path becomes dataPath/AssetBundles/laps.
        var filePath = Path.Combine(Application.dataPath, "AssetBundles");
        filePath = Path.Combine(filePath, assetBundleName);
        //01、从AssetBundle中加载基础配置   LapsBornInfo
        AssetBundleCreateRequest assetBundleCreateRequest = AssetBundle.LoadFromFileAsync(filePath);
        // Yielding suspends the coroutine until the bundle has loaded, so its assetBundle can be
        // read on the next line.
        yield return assetBundleCreateRequest;

        AssetBundle assetBundle = assetBundleCreateRequest.assetBundle;
        AssetBundleRequest assetBundleRequest= assetBundle.LoadAssetAsync<TextAsset>(objectNameToLoad);
        yield return assetBundleRequest;
        TextAsset textasset = assetBundleRequest.asset as TextAsset;
        List <LapsBornInfo> LapsBornInfoList= JsonConvert.DeserializeObject<List<LapsBornInfo>>(textasset.text);
        
        // Only the first item is logged; an empty list throws here.
        Debug.Log( LapsBornInfoList[0].ToString());


        yield break;
    }

    // Update is called once per frame
    void Update () {
	
	}
}

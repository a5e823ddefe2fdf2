/*
 * Serializable pair of an app id and its platform; ToString renders it as JSON.
 */
using UnityEngine;

[System.Serializable]
public class AdAppId
{
    public string id;
    public string platform;

    public override string ToString()
    {
        return JsonUtility.ToJson(this);
    }
}

/*
 * Serializable ad-unit settings; ToString returns its public fields as JSON via JsonUtility, with
 * loadGuard defaulting to true and paramLoad to 2.
 */
using System;
using UnityEngine;

[Serializable]
public class AdUnit
{
    public string adType;
    public string adPlatform;
    public string unitId;
    public float priority;
    public float loadPriority;
    public bool loadGuard = true;
    public int paramLoad = 2;
    public override string ToString()
    {
        return JsonUtility.ToJson(this);
    }
}

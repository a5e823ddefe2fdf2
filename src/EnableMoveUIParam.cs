using System;
using UnityEngine;

/// <summary>
/// One panel that TweenUtil moves in and out, and whether it also scales.
/// </summary>
[Serializable]
public class EnableMoveUIParam
{
    public GameObject gameObject;
    public bool scaleable;
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// group some don destroy objs
/// </summary>
public class DontDestroyObj
{
    /// <summary>
    /// Static list shared by every user; it stays null until something assigns it.
    /// </summary>
    public static List<GameObject> DontDestroyList;
}

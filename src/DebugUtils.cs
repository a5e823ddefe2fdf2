/*
 * Static log, warning and error methods with empty bodies; calls have no effect.
 */
using UnityEngine;

public class DebugUtils
{

    public static void DebugLog(string info)
    {
    }

    public static void DebugWarning(string info)
    {
    }

    public static void DebugErr(string info)
    {
    }

}

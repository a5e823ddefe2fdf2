/*
 * Groups the delegate types used as callbacks, most named after their parameter and return types,
 * plus ones for ad statistics collection, camera lookup, native ad display, unit callbacks and
 * main-thread dispatch.
 */
using UnityEngine;

public class ADExternalHandleDef
{
    public delegate void calleeBool2Void (bool param);

    public delegate void calleeBytes2Void (byte[] param);

    /// <summary>
    /// Every parameter after unit has a default, so callers may pass only the event, source and
    /// unit; loadSec and game then default to -1 and the counts to 0.
    /// </summary>
    public delegate void calleeCollectAD (string strEvent, string source, string unit, string reason = "", double loadSec = -1,
            long game = -1, long fcnt = 0, long ftotal = 0, string scene = "", string group = "");

    public delegate Camera calleeFetchMainCamera();

    public delegate void calleeFetchNative2Show (Ad.INativeWrapper unit);

    public delegate void calleeInt2Void (int param);

    public delegate void calleeMainThread (System.Action action);

    public delegate void calleeStr2Void (string param);

    public delegate int calleeString2Int (string param);

    public delegate void calleeUnitBack (Ad.ADUnitBase unit);

    public delegate bool calleeVoid2Bool();

    public delegate int calleeVoid2Int();

    public delegate void calleeVoid2Void();
}

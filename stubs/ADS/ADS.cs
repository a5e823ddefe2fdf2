// Stand-in for the game's native device bridge (ADS): rewarded videos, toasts, payment and the exit dialog, answering by SendMessage to a named GameObject.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The native side of the game: it answers a request later, on the main thread, by calling
/// <c>method(answer)</c> on the active GameObject named <c>go</c> (GameObject.Find + SendMessage).
/// A rewarded video answers "success" after it has played, or "fail" with env AD_NO_FILL=1;
/// payment answers nothing (unpaid).
/// </summary>
public sealed class ADS
{
    const float VideoTime = 1.0f, NoFillTime = 0.5f;

    public static ADS Instance { get; } = new ADS();

    ADS() { }

    static bool NoFill => Environment.GetEnvironmentVariable("AD_NO_FILL") == "1";

    static void Log(string line) => Debug.Log("[ADS] " + line);

    public void showVideoADS(string go, string method, string pos)
    {
        if (NoFill)
        {
            Log("video pos " + pos + ": no ad available");
            Engine.After(NoFillTime, () => Answer(go, method, "fail"));
            return;
        }
        Log("video pos " + pos + " playing");
        Engine.After(VideoTime, () =>
        {
            Log("video pos " + pos + " finished");
            Answer(go, method, "success");
        });
    }

    public bool isShowADS(string pos)
    {
        return !NoFill;
    }

    public void pay(string go, string method, string idx)
    {
        Log("pay item " + idx + ": not paid (no answer to " + go + "." + method + ")");
    }

    public void showToast(string msg)
    {
        Log("toast: " + msg);
    }

    public void log(string msg)
    {
        Log("log: " + msg);
    }

    public void exitGame(string go, string method, string arg)
    {
        Log("exit dialog: quit the game? -> yes");
        Engine.After(0f, () => Answer(go, method, arg));
    }

    static void Answer(string go, string method, string value)
    {
        var target = GameObject.Find(go);
        if (target == null)
        {
            Log("answer " + method + "(" + value + "): no active GameObject named " + go);
            return;
        }
        Log("answer " + go + "." + method + "(" + value + ")");
        target.SendMessage(method, value);
    }

}

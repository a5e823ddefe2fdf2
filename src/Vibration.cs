using UnityEngine;

/// <summary>
/// The device's vibration.
/// </summary>
public static class Vibration
{
    public static void Vibrate(long milliseconds)
    {
        Handheld.Vibrate();
    }
}

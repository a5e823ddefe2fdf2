// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations): no device here, so a vibration is printed.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact, RigidImpact, SoftImpact, None }

    public static class MMVibrationManager
    {
        public static void Vibrate() => Debug.Log("[vibrate]");

        public static void Haptic(HapticTypes type, bool defaultToRegularVibrate = false) => Debug.Log("[vibrate] " + type);
    }
}

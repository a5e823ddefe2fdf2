// Stand-in for Easy Mobile's Sharing (EasyMobile): a blank screenshot, and the share is printed.
using UnityEngine;

namespace EasyMobile
{
    public static class Sharing
    {
        public static Texture2D CaptureScreenshot() => new Texture2D(Screen.width, Screen.height);

        public static void ShareTexture2D(Texture2D tt, string filename, string message = "", string subject = "") =>
            Debug.Log("[share] " + filename + ": " + message + (string.IsNullOrEmpty(subject) ? "" : " (" + subject + ")"));
    }
}

/*
 * Uniformly scales this object on enable by the screen's height-to-width ratio relative to a
 * 1080x1920 design.
 */
using UnityEngine;

public class GameBGAutoScaleFix : MonoBehaviour
{
    private static readonly float Design_H = 1920;
    private static readonly float Design_W = 1080;

    private void OnEnable()
    {
        float screen_w = Screen.width;
        float screen_h = Screen.height;
        if (screen_w == Design_W && screen_h == Design_H)
        {
            transform.localScale = Vector3.one;
            return;
        }
        // Equals (screen_h/screen_w)/(1920/1080); for example, 1080x2340 gives about 1.22.
        transform.localScale = Vector3.one * Design_W / (Design_H / (screen_h / screen_w));
        
    }
}

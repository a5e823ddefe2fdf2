/*
 * On Awake, sets the orthographic size to 2.8125 divided by the aspect, so the visible width is
 * always 5.625 units.
 */
using UnityEngine;

public class MainCameraAutoFix : MonoBehaviour
{
    // 设计期望的分辨率
    private const float devHeight = 19.2f;
    private const float devWidth = 10.8f;

    void Awake()
    {
        var oldSize = Camera.main.orthographicSize;
        Camera.main.orthographicSize = 2.8125f / Camera.main.aspect;
    }
}

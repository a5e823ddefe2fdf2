/*
 * Spins its object around Y forever, one full turn per second, starting each time it is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class GameOvervideoStar : MonoBehaviour
{
    public void OnEnable()
    {
        base.transform.DORotate(new Vector3(0f, -360f, 0f), 1f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental);
    }
}

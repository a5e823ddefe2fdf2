using DG.Tweening;
using UnityEngine;

/// <summary>
/// The tutorial overlay: a hand that shows the new player where to touch, and a small finger that
/// points at a prop button once.
/// </summary>
public class LearnPannelController : MonoBehaviour
{
    [SerializeField]
    private GameObject learnFinger;
    public GameObject learnFingerLittle;
    /// <summary>Once set, the small finger is not shown again.</summary>
    public bool fingerlittleunable;

    private Tween learnFingerTween;
    private Tween learnFingerLittleTween;

    public void LearnNewUserLearnFingerStartOption(Vector3 pos)
    {
        learnFingerTween = ShowFinger(learnFinger, learnFingerTween, pos);
    }

    public void NewUserLearnEnd()
    {
        learnFingerTween?.Kill();
        learnFinger.SetActive(false);
    }

    public void PropFingerLearnTween(Vector3 pos)
    {
        if (fingerlittleunable)
        {
            return;
        }
        learnFingerLittleTween = ShowFinger(learnFingerLittle, learnFingerLittleTween, pos);
    }

    /// <summary>Shows the overlay and a finger at pos, pulsing until it is hidden.</summary>
    private Tween ShowFinger(GameObject finger, Tween pulse, Vector3 pos)
    {
        gameObject.SetActive(true);
        pulse?.Kill();
        finger.transform.position = pos;
        finger.transform.localScale = Vector3.one;
        finger.SetActive(true);
        return finger.transform.DOScale(0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    public void KillLearnFingerTween()
    {
        learnFingerLittleTween?.Kill();
        learnFingerLittle.SetActive(false);
    }
}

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
        gameObject.SetActive(true);
        learnFingerTween?.Kill();
        learnFinger.transform.position = pos;
        learnFinger.transform.localScale = Vector3.one;
        learnFinger.SetActive(true);
        learnFingerTween = learnFinger.transform.DOScale(0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);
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
        gameObject.SetActive(true);
        learnFingerLittleTween?.Kill();
        learnFingerLittle.transform.position = pos;
        learnFingerLittle.transform.localScale = Vector3.one;
        learnFingerLittle.SetActive(true);
        learnFingerLittleTween = learnFingerLittle.transform.DOScale(0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    public void KillLearnFingerTween()
    {
        learnFingerLittleTween?.Kill();
        learnFingerLittle.SetActive(false);
    }
}

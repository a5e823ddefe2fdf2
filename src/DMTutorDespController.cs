using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The tutorial's text line: one description per step (1 to 5), the line's finger hints for the
/// demo paths, and the "tap to continue" hint of the steps that have no path to draw.
/// </summary>
public class DMTutorDespController : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> stepDesps;
    [SerializeField]
    private List<GameObject> fingers;
    [SerializeField]
    private GameObject tapHint;

    /// <summary>The step shown, 0 before the first.</summary>
    public int CurrStep { get; private set; }

    private Tween fingerTween;

    /// <summary>
    /// Shows the description of step and hides the finger; steps after the demo paths (4, 5) show
    /// the tap hint.
    /// </summary>
    public void OnStepChangeTo(int step)
    {
        CurrStep = step;
        for (int i = 0; i < stepDesps.Count; i++)
        {
            stepDesps[i].SetActive(i == step - 1);
        }
        fingerTween?.Kill();
        fingerTween = null;
        foreach (GameObject finger in fingers)
        {
            finger.SetActive(false);
        }
        tapHint.SetActive(step > 3);
    }

    /// <summary>
    /// The finger hint at index pulses until the step changes.
    /// </summary>
    public void doFingerAnimation(int index)
    {
        fingerTween?.Kill();
        GameObject finger = fingers[index];
        finger.transform.localScale = Vector3.one;
        finger.SetActive(true);
        fingerTween = finger.transform.DOScale(0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }
}

using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One counter of the DualMatch panel: a colour goal or the step counter. It counts up to its total
/// and shows what is left (points to the goal, or steps); the bar shows the part covered.
/// </summary>
public class DualMatchScoreController : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI scoreText;
    [SerializeField]
    private Image progressBar;

    private int total;
    private int current;
    private float proportion;
    private Tween warningTween;

    /// <summary>
    /// Starts the counter again at total, with the bar already covering startProportion.
    /// </summary>
    public void SetScore(int total, float startProportion = 0)
    {
        this.total = total;
        current = 0;
        proportion = startProportion;
        DOTween.Kill(progressBar);
        progressBar.fillAmount = Mathf.Clamp01(proportion);
        ShowLeft();
    }

    /// <summary>
    /// Counts score more (a negative score gives steps back) and moves the bar by proportionDelta
    /// over 0.3 s; with effect the counter shakes as the points arrive. onComplete runs once the bar
    /// has stopped.
    /// </summary>
    public void ChangeScore(int score, float proportionDelta, bool effect, Action onComplete = null)
    {
        current += score;
        proportion += proportionDelta;
        ShowLeft();
        if (effect)
        {
            transform.DOShakeScale(0.3f, 0.2f, 4, 0f);
        }
        progressBar.DOFillAmount(Mathf.Clamp01(proportion), 0.3f).OnComplete(() =>
        {
            onComplete?.Invoke();
        });
    }

    public bool isPassed()
    {
        return current >= total;
    }

    /// <summary>
    /// The counter pulses until StopDoWarning; calling it again while it pulses changes nothing.
    /// </summary>
    public void DOStepsLessWarning()
    {
        if (warningTween != null)
        {
            return;
        }
        scoreText.color = Color.red;
        warningTween = scoreText.transform.DOScale(1.2f, 0.4f).SetLoops(-1, LoopType.Yoyo);
    }

    public void StopDoWarning()
    {
        if (warningTween == null)
        {
            return;
        }
        warningTween.Kill();
        warningTween = null;
        scoreText.color = Color.white;
        scoreText.transform.localScale = Vector3.one;
    }

    private void ShowLeft()
    {
        scoreText.text = Mathf.Max(0, total - current) + string.Empty;
    }
}

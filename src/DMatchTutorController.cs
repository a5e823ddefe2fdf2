using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The tutorial overlay: a finger slides along the demo path until the player touches the board.
/// In the steps without a path (4 and 5) a touch moves the tutorial on, and after step 5 ends it.
/// </summary>
public class DMatchTutorController : MonoBehaviour
{
    [SerializeField]
    private GameObject finger;
    [SerializeField]
    private DMTutorDespController tutorDesp;

    private Sequence currSeq;
    private bool touched;

    public void killCurrSeq()
    {
        if (null != currSeq)
        {
            currSeq.Kill();
            currSeq = null;
        }
        finger.SetActive(false);
    }

    /// <summary>
    /// A press on the board stops the finger; in the steps that wait for a tap it goes to the next
    /// step.
    /// </summary>
    public void OnUserTouched()
    {
        touched = true;
        killCurrSeq();
        if (gameObject.activeInHierarchy && tutorDesp.CurrStep > 3)
        {
            DualMatchGameManager.Instance.OnTutor(tutorDesp.CurrStep + 1);
        }
    }

    /// <summary>
    /// The finger may show again.
    /// </summary>
    public void OnUserTouchRelease()
    {
        touched = false;
    }

    /// <summary>
    /// Slides the finger from balls[startIndex] along the rest of the path, 0.7 s a ball, and starts
    /// again from the first ball, until the player touches or the sequence is killed.
    /// </summary>
    public void DoFingerSlip(List<DualMatchBallController> balls, int startIndex)
    {
        killCurrSeq();
        if (touched || startIndex >= balls.Count)
        {
            return;
        }
        finger.transform.position = balls[startIndex].transform.position;
        finger.SetActive(true);
        currSeq = DOTween.Sequence();
        for (int i = startIndex + 1; i < balls.Count; i++)
        {
            currSeq.Append(finger.transform.DOMove(balls[i].transform.position, 0.7f));
        }
        currSeq.AppendInterval(0.7f);
        currSeq.OnComplete(() =>
        {
            currSeq = null;
            DoFingerSlip(balls, 0);
        });
    }
}

/*
 * Animates nine arrows as three looping scale sequences: indices 6, 3, 0; then 7, 4, 1; then 8, 5,
 * 2. Each sequence shrinks its three arrows to zero one after another, then grows them back in the
 * same order. At 0.3 s per step, one pass takes 1.8 s. OnEnable builds the sequences only when
 * ApplicationModel.RingsPlayTime is at most 1. Every built sequence is recorded so OnDisable can
 * kill it. ChangeArraws separately switches arrows on or off by learning step.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class LoopsArrowController : MonoBehaviour
{
    [SerializeField] private List<GameObject> arrowList;

    /// <summary>
    /// Holds every sequence initArrows creates, including those from repeated calls, so OnDisable
    /// can stop them. Their OnComplete restarts would otherwise keep them looping.
    /// </summary>
    private readonly List<Sequence> activeSequences = new List<Sequence>();

    private void Start()
    {
        
    }

    private void OnEnable()
    {
        // Arrows only animate on the first Loops plays, when the tutorial runs.
        if (ApplicationModel.RingsPlayTime <= 1)
        {
            initArrows();
        }
        
    }

    private void OnDisable()
    {
        foreach (Sequence seq in activeSequences)
        {
            seq.Kill();
        }
        // Clearing stops killed sequences from building up across enable and disable cycles.
        activeSequences.Clear();
    }

    /// <summary>
    /// Requires arrowList to hold at least nine entries.
    /// </summary>
    public void initArrows()
    {
        Sequence seqColOne = DOTween.Sequence();
        activeSequences.Add(seqColOne);
        seqColOne
            .Append(arrowList[6].transform.DOScale(0, 0.3f))
            .Append(arrowList[3].transform.DOScale(0, 0.3f))
            .Append(arrowList[0].transform.DOScale(0, 0.3f))
            .Append(arrowList[6].transform.DOScale(1, 0.3f))
            .Append(arrowList[3].transform.DOScale(1, 0.3f))
            .Append(arrowList[0].transform.DOScale(1, 0.3f));
        seqColOne.OnComplete(() =>
            {
                // Restarting from OnComplete makes the sequence loop until it is killed.
                seqColOne.Restart();
            });
        
        Sequence seqColTwo = DOTween.Sequence();
        activeSequences.Add(seqColTwo);
        seqColTwo
            .Append(arrowList[7].transform.DOScale(0, 0.3f))
            .Append(arrowList[4].transform.DOScale(0, 0.3f))
            .Append(arrowList[1].transform.DOScale(0, 0.3f))
            .Append(arrowList[7].transform.DOScale(1, 0.3f))
            .Append(arrowList[4].transform.DOScale(1, 0.3f))
            .Append(arrowList[1].transform.DOScale(1, 0.3f));
        seqColTwo.OnComplete(() =>
            {
                seqColTwo.Restart();
            });
        
        Sequence seqColThree = DOTween.Sequence();
        activeSequences.Add(seqColThree);
        seqColThree
            .Append(arrowList[8].transform.DOScale(0, 0.3f))
            .Append(arrowList[5].transform.DOScale(0, 0.3f))
            .Append(arrowList[2].transform.DOScale(0, 0.3f))
            .Append(arrowList[8].transform.DOScale(1, 0.3f))
            .Append(arrowList[5].transform.DOScale(1, 0.3f))
            .Append(arrowList[2].transform.DOScale(1, 0.3f));
        seqColThree.OnComplete(() =>
            {
                seqColThree.Restart();
            });
    }
    
    /// <summary>
    /// Changes visibility only for steps up to 3. Below 3, arrows 0, 1 and 2 are hidden and the
    /// rest shown. At exactly 3, arrows 0, 1 and 3 are hidden. Above 3, nothing changes.
    /// </summary>
    public void ChangeArraws(int learnstep)
    {
        for (int i = 0; i < 9;i++)
        {
            if (learnstep < 3)
            {
                if (i != 0 && i != 1 && i != 2)
                {
                    arrowList[i].SetActive(true);
                }
                else
                {
                    arrowList[i].SetActive(false);
                }
            }

            if (learnstep == 3)
            {
                if (i != 0 && i != 1 && i != 3)
                {
                    arrowList[i].SetActive(true);
                }
                else
                {
                    arrowList[i].SetActive(false);
                }
            }
        }
    }
    
}

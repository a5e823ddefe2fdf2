/*
 * Shows the upcoming ball as a background sprite and a number sprite, both taken from parallel
 * lists at the same index. OnEnable collapses both to zero scale. InitLapNextBall then pops them
 * in with a DOTween sequence, while ChangeNextBall only swaps sprites without animating.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LapsNextBallController : MonoBehaviour
{
    [SerializeField] public GameObject numImg;
    [SerializeField] public GameObject desc;
    [SerializeField] public GameObject ballBg;

    [SerializeField] public List<Sprite> SpriteBallList;
    [SerializeField] public List<Sprite> SpriteNumList;

    /// <summary>
    /// nextType must be a valid index into both lists, or the list indexer throws.
    /// </summary>
    public void ChangeNextBall(int nextType)
    {
        ballBg.gameObject.GetComponent<Image>().sprite = SpriteBallList[nextType];
        numImg.GetComponent<Image>().sprite = SpriteNumList[nextType];
    }

    public void InitLapNextBall(int nextType)
    {
        numImg.transform.localScale = Vector3.zero;
        ballBg.gameObject.GetComponent<Image>().sprite = SpriteBallList[nextType];
        // Set to one before the sequence, so the grow to 1.2 starts from full size instead of the
        // zero left by OnEnable.
        ballBg.transform.localScale = Vector3.one;
        numImg.GetComponent<Image>().sprite = SpriteNumList[nextType];
        // The fade and the grow to 1.2 run together for 0.099 s, the number then snaps to full
        // size with zero duration, and the background settles back to 1 over 0.132 s, about 0.23 s
        // in all.
        DOTween.Sequence()
            .Append(ballBg.GetComponent<Image>().DOFade(1, 0.099f))
            .Join(ballBg.transform.DOScale(1.2f, 0.099f))
            .Append(numImg.transform.DOScale(1, 0.0f))
            .Append(ballBg.transform.DOScale(1.0f, 0.132f));
    }

    public void OnEnable()
    {
        ballBg.transform.localScale = Vector3.zero;
        numImg.transform.localScale = Vector3.zero;
    }
}

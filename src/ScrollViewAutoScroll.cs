/*
 * Moves a ScrollRect to a normalized position, either at once for the vertical axis or tweened for
 * the horizontal axis.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewAutoScroll : MonoBehaviour
{
    void Start()
    {
        
    }

    public void ChangeVerticalScrollPos(float page)
    {
        GetComponent<ScrollRect>().verticalNormalizedPosition = page;
    }

    public void ChangeHorizontalScrollPos(float page)
    {
        ScrollRect scrollRect = GetComponent<ScrollRect>();
        GetComponent<ScrollRect>().horizontalNormalizedPosition = page;
        // DOTween calls the getter when the tween starts. The getter resets the position to 0 and
        // reports 0 as the start value, so the view always animates from 0 to page over 0.5
        // seconds.
        DOTween.To(() =>
            {
                float finialPos =0;
                scrollRect.horizontalNormalizedPosition = finialPos;
                return finialPos;
            } 
            , v =>  
            {
                scrollRect.horizontalNormalizedPosition = v;
            }, page, 0.5f);
    }


    void Update()
    {
        
    }
}

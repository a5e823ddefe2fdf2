/*
 * Shows the player's score in a TextMeshPro label and counts it up in steps when ApplicationModel
 * raises a score change. It subscribes only while enabled. ChangeScoreText spreads the added
 * points over a fixed total duration and ends on ApplicationModel.Score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreDespController : MonoBehaviour
{
    void Start()
    {

    }
    void InitScore()
    {
        GetComponent<TMPro.TextMeshProUGUI>().text = ApplicationModel.Score+"";
    }

    private void OnEnable()
    {
        InitScore();

        //增加回调方法
        ApplicationModel.OnScoreChange += this.ScoreChange;
    }
    private void OnDisable()
    {
        //去除回调方法
        ApplicationModel.OnScoreChange -= this.ScoreChange;
    }

    public void ScoreChange(int to)
    {
        StartCoroutine(ChangeScoreText(to));
    }

    // 协程，逐渐修改ScoreText中的得分
    private IEnumerator ChangeScoreText(int to)
    {
        // Each step waits duration / to seconds. This is float division, because the duration
        // constant is a float.
        float splitTime = GameFinalData.addScoreTextDuration / to;  //分配时间
        int addScore = 1;   //细分时的单位时间加的分数
        // Above 10 points the total is cut into steps of to / 10. For example, 25 points gives
        // steps of 2 and 13 passes. The last pass, at to = 1, writes the exact stored score and
        // covers the remainder that integer division dropped.
        if (to > 10)    //细分时的单位时间加的分数
        {
            addScore = to / (10);
        }
        while (to > 0)
        {
            // Reads the current value back from the label, so the text must always hold a plain
            // integer.
            int oriScore = int.Parse(GetComponent<TMPro.TextMeshProUGUI>().text);   //获取原分数
            oriScore += addScore;   //增加分数
            if (to - addScore <= 0) //如果加分完毕
            {
                GetComponent<TMPro.TextMeshProUGUI>().text = ApplicationModel.Score + "";
            }
            else
            {
                GetComponent<TMPro.TextMeshProUGUI>().text = oriScore + "";
            }
            to -= addScore;
            yield return new WaitForSeconds(splitTime);
        }
    }
}

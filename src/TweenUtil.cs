/*
 * Builds DOTween sequences for panels that slide in and out from alternating screen sides and for
 * items that pop in and out by scale. SetUIOriInfo must run while the panels sit at their home
 * positions, since EnableMoveTween returns each panel to the recorded spot. SetMoveInUIPos and
 * SetEnableScaleToZero put items off screen or at zero scale. Every tween method joins its
 * per-item tweens into the given sequence, or into a new one when it is null, so all items animate
 * together and the caller can chain or play the result.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TweenUtil : MonoBehaviour
{
    public enum EnableMoveType
    {
        /// <summary>
        /// This is the only value; SetMoveInUIPos moves nothing for any other type.
        /// </summary>
        HORILEFTRIGHT = 1
    }
    [SerializeField]
    public List<EnableMoveUIParam> EnableMoveUIParamList;
    [SerializeField]
    public EnableMoveType enableMoveType;

    [SerializeField]
    public List<GameObject> EnableScaleUIList;

    [SerializeField]
    public float EDMD = 0.5f;
    [SerializeField]
    public float EMSD = 0.3f;//放大/缩小的所用时间
    [SerializeField]
    public float EDSD = 0.4f;
    private float EDMDR = 0.4f;//移动回原地所用时间

    /// <summary>
    /// Home local positions are keyed by GameObject name, so items need distinct names; a repeated
    /// name keeps its first recorded position.
    /// </summary>
    public Dictionary<string, Vector3> MoveInUIPos = new Dictionary<string, Vector3>();
    /// <summary>
    /// 获得初始界面的具体数据
    /// </summary>
    public void SetUIOriInfo()
    {
        for (int i = 0; i < EnableMoveUIParamList.Count; i++)
        {
            GameObject ui = EnableMoveUIParamList[i].gameObject;
            if (!MoveInUIPos.ContainsKey(ui.name))
            {
                MoveInUIPos.Add(ui.name, ui.transform.localPosition);
            }
        }
    }
    public void SetMoveInUIPos()
    {
        if (enableMoveType == EnableMoveType.HORILEFTRIGHT)
        {
            for (int i = 0; i < EnableMoveUIParamList.Count; i++)
            {
                GameObject ui = EnableMoveUIParamList[i].gameObject;
                Vector3 InitPos = ui.transform.localPosition;
                float UIWidth = ui.GetComponent<RectTransform>().rect.width;
                // Even indices park left of the screen and odd ones right; with screenW 1080 and
                // width 200 the x is -1180 or 1180.
                if (i % 2 == 0)
                {
                    ui.transform.localPosition = new Vector3(-ApplicationModel.screenW - UIWidth / 2, InitPos.y, InitPos.z);
                }
                else
                {
                    ui.transform.localPosition = new Vector3(ApplicationModel.screenW + UIWidth / 2, InitPos.y, InitPos.z);
                }
            }
        }

    }
    /// <summary>
    /// UI进场动画
    /// </summary>
    public Sequence EnableMoveTween(Sequence seq)
    {
        if (seq == null)
        {
            seq = DOTween.Sequence();
        }
        for (int i = 0; i < EnableMoveUIParamList.Count; i++)
        {
            GameObject ui = EnableMoveUIParamList[i].gameObject;
            bool isSca = EnableMoveUIParamList[i].scaleable;
            Sequence seq2 = DOTween.Sequence();
            if (i % 2 == 0)
            {
                // An even-index panel slides in from the left, passes home by 80 units over EDMD,
                // then settles back. A panel without a recorded position makes the dictionary
                // lookup throw.
                seq2.Append(ui.transform.DOLocalMove(MoveInUIPos[ui.name] + Vector3.right * 80f, EDMD))
                    .Append(ui.transform.DOLocalMove(MoveInUIPos[ui.name], EDMDR));
                if (isSca)
                {
                    // Two Yoyo loops grow the panel to 1.1 and back, with each leg taking EMSD.
                    seq2.Append(ui.transform.DOScale(1.1f, EMSD).SetLoops(2, LoopType.Yoyo));
                }
                seq.Join(seq2);
            }
            else
            {
                seq2.Append(ui.transform.DOLocalMove(MoveInUIPos[ui.name] + Vector3.left * 80f, EDMD))
                    .Append(ui.transform.DOLocalMove(MoveInUIPos[ui.name], EDMDR));
                if (isSca)
                {
                    seq2.Append(ui.transform.DOScale(1.1f, EMSD).SetLoops(2, LoopType.Yoyo));
                }
                seq.Join(seq2);
            }
        }
        return seq;
    }
    /// <summary>
    /// UI出场
    /// </summary>
    public Sequence DisableMoveTween(Sequence seq)
    {
        if (seq == null)
        {
            seq = DOTween.Sequence();
        }
        for (int i = 0; i < EnableMoveUIParamList.Count; i++)
        {
            GameObject ui = EnableMoveUIParamList[i].gameObject;
            // Exit starts from the current position, not the recorded home, so a panel
            // mid-animation leaves from where it is.
            Vector3 InitPos = ui.transform.localPosition;
            float UIWidth = ui.GetComponent<RectTransform>().rect.width;

            Vector3 EndPos;
            if (i % 2 == 0)
            {
                EndPos = new Vector3(-ApplicationModel.screenW - UIWidth / 2, InitPos.y, InitPos.z);
            }
            else
            {
                EndPos = new Vector3(ApplicationModel.screenW + UIWidth / 2, InitPos.y, InitPos.z);
            }

            if (i % 2 == 0)
            {
                // The panel first backs 80 units toward the centre, then runs off its own side;
                // the nudge uses the return-leg duration.
                seq.Join(DOTween.Sequence().Append(ui.transform.DOLocalMove(InitPos + Vector3.right * 80, EDMDR))
                  .Append(ui.transform.DOLocalMove(EndPos, EDMD)));

            }
            else
            {
                seq.Join(DOTween.Sequence().Append(ui.transform.DOLocalMove(InitPos + Vector3.left * 80, EDMDR))
                .Append(ui.transform.DOLocalMove(EndPos, EDMD)));
            }
        }
        return seq;
    }

    public void SetEnableScaleToZero()
    {
        foreach (GameObject obj in EnableScaleUIList)
        {
            // Call before EnableScaleTween so items grow from nothing.
            obj.transform.localScale = Vector3.zero;
        }
    }
    /// <summary>
    /// 放大出现
    /// </summary>
    public Sequence EnableScaleTween(Sequence seq)
    {
        if (seq == null)
        {
            seq = DOTween.Sequence();
        }
        foreach (GameObject obj in EnableScaleUIList)
        {
            // Only the rise to 1.2 is in the sequence; the settle to 1 starts in OnComplete
            // outside it, so the sequence finishes 0.4 s before items reach rest.
            seq.Join(obj.transform.DOScale(1.2f, EDSD).OnComplete(() =>
            {
                obj.transform.DOScale(1f, 0.4f);
            }));
        }
        return seq;
    }
    /// <summary>
    /// 缩小消失
    /// </summary>
    public Sequence DisableScaleTween(Sequence seq)
    {
        if (seq == null)
        {
            seq = DOTween.Sequence();
        }
        foreach (GameObject obj in EnableScaleUIList)
        {
            // Each object pops to 1.1 and then shrinks to zero; all objects run together in the
            // returned sequence.
            seq.Join(DOTween.Sequence().Append(obj.transform.DOScale(1.1f, 0.3f))
                .Append(obj.transform.DOScale(0f, EDSD)));
        }
        return seq;
    }
}
/// <summary>
/// Pairs a start and an end position; each setter returns the instance so calls can chain.
/// </summary>
public class UIScreenPos
{
    public Vector3 oriPos;
    public Vector3 endPos;
    public UIScreenPos SetOriPos(Vector3 oriPos)
    {
        this.oriPos = oriPos;
        return this;
    }
    public UIScreenPos SetEndPos(Vector3 endPos)
    {
        this.endPos = endPos;
        return this;
    }
}

using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// A "+score" label that flies from where rings were cleared to the score display, which counts the
/// score when it arrives; then the label goes back to its pool.
/// </summary>
public class FlyScore : MonoBehaviour
{
    public void Option(Vector3 pos, int addScore, Vector3 target)
    {
        transform.position = pos;
        transform.localScale = Vector3.one;
        GetComponent<TextMeshPro>().text = $"+{addScore}";
        DOTween.Sequence()
            .Append(transform.DOScale(1.2f, 0.2f))
            .Append(transform.DOMove(target, 0.5f))
            .OnComplete(() =>
            {
                ApplicationModel.Score += addScore;
                gameObject.SetActive(false);
            });
    }
}

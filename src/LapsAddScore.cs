/*
 * Shows a floating "+score" label. InitOption places it, grows it, shrinks it while it rises and
 * then fades it. When the sequence ends, Destroy resets the label and deactivates it for reuse.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class LapsAddScore : MonoBehaviour
{

    public LapsAddScore()
    {
    }

    public void InitOption(Vector3 _postion, int addScore)
    {
        transform.transform.localScale = Vector3.zero;
        this.GetComponent<MeshRenderer>().sortingOrder = 1000;
        this.transform.position = _postion + Vector3.right * 0.3f;
        this.GetComponent<TextMeshPro>().text = $"+{addScore}";

        // Timing: grow to 1.2 over 0.333s, then shrink to 1 over 0.165s while the joined 0.9-unit
        // rise runs for 0.66s, then fade over 0.099s, about 1.09s in total.
        DOTween.Sequence()
         .Append(this.transform.DOScale(1.2f, 0.333f))
         .Append(this.transform.DOScale(1f, 0.165f))
         .Join(this.transform.DOMove(this.transform.position + Vector3.up * 0.9f, 0.66f))
         .Append(this.gameObject.GetComponent<TextMeshPro>().DOColor(Color.clear, 0.099f))
         .OnComplete(() =>
         {
             Destroy();
         });
    }

    /// <summary>
    /// Resets the scale, text and colour so that the next InitOption starts from a clean label.
    /// </summary>
    public void Destroy()
    {
        transform.transform.localScale = Vector3.zero;
        this.GetComponent<TextMeshPro>().text = string.Empty;
        gameObject.GetComponent<TextMeshPro>().color = Color.white;
        gameObject.SetActive(false);
    }
}

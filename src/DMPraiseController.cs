using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// The praise line over the DualMatch board ("Stage Clear"): it grows in with the given ease, stays
/// a moment and hides. The scene's first instance is the one Show uses.
/// </summary>
public class DMPraiseController : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI praiseText;

    private static DMPraiseController instance;
    private Sequence praiseSeq;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static void Show(string text, Color color, Ease ease)
    {
        if (instance == null)
        {
            return;
        }
        instance.show(text, color, ease);
    }

    private void show(string text, Color color, Ease ease)
    {
        praiseSeq?.Kill();
        praiseText.text = text;
        praiseText.color = color;
        praiseText.transform.localScale = Vector3.zero;
        praiseText.gameObject.SetActive(true);
        praiseSeq = DOTween.Sequence();
        praiseSeq.Append(praiseText.transform.DOScale(1f, 0.4f).SetEase(ease));
        praiseSeq.AppendInterval(1f);
        praiseSeq.OnComplete(() =>
        {
            praiseText.gameObject.SetActive(false);
            praiseSeq = null;
        });
    }
}

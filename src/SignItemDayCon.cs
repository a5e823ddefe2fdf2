/*
 * Drives one day cell of a sign-in row. Each of three child images stands for a state: signed,
 * current or not signed. ChangeSingUIActive shows exactly one of them and, for the current day,
 * starts an endless spin on that image's first child. ChangeSignStar writes the star count into
 * the current and not-signed images.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class SignItemDayCon : MonoBehaviour
{
    [SerializeField]
    private GameObject curr_sign_img;

    [SerializeField]
    private GameObject have_sign_img;

    [SerializeField]
    private GameObject not_sign_img;

    // Use this for initialization
    void Start()
    {

    }

    public enum UISignType
    {
        HAVE_SIGN,
        CURR_SIGN,
        NOT_SIGN
    }

    public void ChangeSingUIActive(UISignType uISignType)
    {
        // Each case switches one image on and the other two off.
        switch (uISignType)
        {
            case UISignType.HAVE_SIGN:
                curr_sign_img.SetActive(false);
                have_sign_img.SetActive(true);
                not_sign_img.SetActive(false);
                break;
            case UISignType.CURR_SIGN:
                curr_sign_img.SetActive(true);
                have_sign_img.SetActive(false);
                not_sign_img.SetActive(false);
                // Turns −360° around y each second. A loop count of −1 repeats without end, and
                // Incremental continues each turn from where the last one ended.
                curr_sign_img.transform.GetChild(0).DORotate(new Vector3(0, -360, 0), 1, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental);
                break;
            case UISignType.NOT_SIGN:
                curr_sign_img.SetActive(false);
                have_sign_img.SetActive(false);
                not_sign_img.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Only the current and not-signed images get the number; the signed image's text is left as it
    /// is. For example, star 5 sets both texts to "5".
    /// </summary>
    public void ChangeSignStar(int star)
    {
        curr_sign_img.GetComponentInChildren<TextMeshProUGUI>().text = star + "";
        not_sign_img.GetComponentInChildren<TextMeshProUGUI>().text = star + "";
    }

    // Update is called once per frame
    void Update()
    {

    }
}

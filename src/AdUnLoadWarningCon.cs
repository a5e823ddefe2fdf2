/*
 * When an ad fails to load, this shows a warning panel with either a no-connection text or an
 * ad-unavailable text. The panel slides 50 units in the configured direction, waits, then hides
 * and snaps back. A sequence still in progress is restarted; a finished one clears its own
 * reference, so the next call builds a new one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AdUnLoadWarningCon : MonoBehaviour
{
    [SerializeField] private GameObject warningBg;
    [SerializeField] private GameObject adUnloadText;
    [SerializeField] private GameObject netText;
    [SerializeField] private MoveType moveType;
    private Vector3 warningBgOriPos;
    private Sequence warningBgTween;

    public enum MoveType
    {
        UP = 1,
        DOWN = 2,
        LEFT = 3,
        RIGHT = 4
    }

    // Use this for initialization
    void Start()
    {
        
    }

    public void OnEnable()
    {
        // The resting position is recorded on enable and serves as both the slide start and the
        // reset target.
        warningBgOriPos = warningBg.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
    }

    protected string NetState()
    {
        // Any reachability not matched below keeps this value, which ChangeWarningBg treats as
        // reachable.
        string networkState = "unknow";
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                networkState = "notReachable";
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                networkState = "wifi";
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                networkState = "cellular";
                break;
        }
        return networkState;
    }

    public void ChangeWarningBg()
    {
        netText.SetActive(false);
        adUnloadText.SetActive(false);
        string networkState = NetState();
        if (networkState == "notReachable")
        {
            netText.SetActive(true);
        }
        else
        {
            adUnloadText.SetActive(true);
        }
        // Snapping back first makes a restarted or new slide begin from rest.
        warningBg.transform.localPosition = warningBgOriPos;
        warningBg.SetActive(true);
        if (warningBgTween != null)
        {
            warningBgTween.Restart();
        }
        else
        {
            warningBgTween = DOTween.Sequence();
            Vector3 move = Vector3.up;
            if (moveType == MoveType.UP)
            {
                move = Vector3.up;
            }
            else if (moveType == MoveType.DOWN)
            {
                move = Vector3.down;
            }
            else if (moveType == MoveType.LEFT)
            {
                move = Vector3.left;
            }
            else
            {
                // Any moveType other than UP, DOWN or LEFT slides right.
                move = Vector3.right;
            }
            // For example, with DOWN and origin (0,0,0) the panel moves to (0,-50,0) over 0.5s,
            // then holds for 1s before the callback runs.
            warningBgTween.Append(warningBg.transform.DOLocalMove(warningBgOriPos + move * 50, 0.5f)).AppendInterval(1f).OnComplete(() => {
                warningBgTween = null;
                warningBg.SetActive(false);
                warningBg.transform.localPosition = warningBgOriPos;
            });
        }
    }
}

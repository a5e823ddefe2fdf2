/*
 * Holds one tile's grid state and drives the animations of the signs shown on the tile. Correct
 * and actual grid coordinates start at -1 until assigned, and settled compares them. Every write
 * to actualY raises CheckSuccess so a listener can recheck. Setting Status hides the sign
 * children, then shows the one matching the new status and usually animates it. Awake caches the
 * anchor children that AnimateSign needs, and OnEnable sizes the tile from the game manager's
 * scale.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class TilePostion : MonoBehaviour
{
    /// <summary>
    /// the correct position from original table data
    /// </summary>
    [HideInInspector]
    public int correctX = -1;
    /// <summary>
    /// the correct position from original table data
    /// </summary>
    [HideInInspector]
    public int correctY = -1;
    /// <summary>
    /// the actual position of tile refer to ColorDokuGameManager.actualTileGrids
    /// </summary>
    [HideInInspector]
    public int actualX = -1;

    private int aY = -1;

    public int actualY
    {
        get
        { return aY; }

        set
        {
            // The event fires on every assignment, even when the value is unchanged, so assign
            // actualX first; a listener that calls settled then sees both new coordinates.
            aY = value;
            CheckSuccess?.Invoke(this, EventArgs.Empty);
        }
    }

    [HideInInspector]
    public TileType type;

    // General part of the tiles, tiles should lock when all parts become correct.
    public bool inMainZone;

    [HideInInspector]
    public bool posFixed;

    private TileStatus status;

    /// <summary>
    /// The child that become tiile sign
    /// </summary>
    private Transform startPoint;
    private Transform endPoint;
    private Vector2 childOriginScale;

    public TileStatus Status
    {
        get
        {
            return status;
        }
        set
        {
            // Clears every sign first so at most one shows; Normal therefore leaves the tile with
            // no sign.
            hideAllChildren();

            switch (value)
            {
                case TileStatus.Locked:
                    transform.Find("lock").gameObject.SetActive(true);
                    AnimateSign(transform.Find("lock").gameObject);
                    status = value;
                    break;
                case TileStatus.Selected:
                    transform.Find("selected").gameObject.SetActive(true);
                    AnimateSign(transform.Find("selected").gameObject);
                    status = value;
                    break;
                case TileStatus.Fixed:
                    transform.Find("fixed").gameObject.SetActive(true);
                    AnimateSign(transform.Find("fixed").gameObject);
                    status = value;
                    break;
                case TileStatus.Normal:
                    status = value;
                    break;
                case TileStatus.Spined:
                    status = value;
                    // The first Spined assignment shows the sign without the fly-in; later ones
                    // animate it.
                    if (isfirstSet)
                    {
                        transform.Find("spined").gameObject.SetActive(true);
                        isfirstSet = false;
                    }else
                    {
                        transform.Find("spined").gameObject.SetActive(true);
                        AnimateSign(transform.Find("spined").gameObject);
                    }
                    break;
                // An unknown value keeps the previous status, but the signs stay hidden.
                default:
                    Debug.LogWarning("bagious tile type " + value + " found, this should not happen");
                    break;
            }
        }
    }

    public event EventHandler CheckSuccess;

    private bool isfirstSet = true;
    private void AnimateSign(GameObject sign)
    {
        // Don't animate for selected sign
        if (sign.transform.name != "selected")
        {
            // Finishing any running tweens on the sign first lets a repeat call start from final
            // values instead of blending with a half-done animation.
            sign.transform.DOComplete(true);

            //adjust sign ui

            sign.transform.rotation = Quaternion.identity;

            // The sign starts at four times its cached size at endPoint and rises by a third of
            // the manager scale in 0.2 s. It then flies to startPoint and shrinks back over 0.5 s.
            sign.transform.localScale = 4 * childOriginScale;

            sign.transform.position = endPoint.position;
            sign.transform.DOMove(endPoint.position + ColorDokuGameManager.Instance.scale * Vector3.up / 3f, 0.2f).OnComplete((() =>
            {
                sign.transform.DOMove(startPoint.position, 0.5f);

                if (sign.name == "lock")
                {
                    sign.transform.DORotate(new Vector3(0, 0, 20), 0.5f);
                }

                sign.transform.DOScale(childOriginScale.x, 0.5f);
            }));

            // bring to front let it not be overlayed by other child
            var spriteRenderer = sign.transform.parent.GetComponent<SpriteRenderer>();
            // Raising the tile's sorting order for the 0.8 s pulse keeps it above its neighbours;
            // the nested completion lowers it again.
            spriteRenderer.sortingOrder++;

            sign.transform.parent.DOScale(1.1f * ColorDokuGameManager.Instance.scale, 0.4f).OnComplete(() =>
            {
                sign.transform.parent.DOScale(1f * ColorDokuGameManager.Instance.scale, 0.4f).OnComplete(() =>
                {
                    var parentRenderer = sign.transform.parent.GetComponent<SpriteRenderer>();
                    parentRenderer.sortingOrder--;
                });
            });
        }
    }

    private void OnEnable()
    {
        transform.localScale = Vector3.one * ColorDokuGameManager.Instance.scale;
    }

    private void Awake()
    {
        // Only tiles with children carry the anchors and the lock sign; the lock's scale is the
        // base that AnimateSign scales from.
        if (transform.childCount > 0)
        {
            startPoint = transform.Find("startPoint");
            endPoint = transform.Find("endPoint");
            childOriginScale = transform.Find("lock").localScale;
        }
    }

    private void hideAllChildren()
    {
        var backOrder = GetComponent<SpriteRenderer>().sortingOrder;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name == "tilestag(Clone)") continue;
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public bool settled()
    {
        // True only when all four coordinates are assigned and actual equals correct, e.g. correct
        // (2,3) with actual (2,3).
        return correctX != -1 && correctY != -1 && actualX != -1 && actualY != -1 && correctY == actualY && correctX == actualX;
    }
}

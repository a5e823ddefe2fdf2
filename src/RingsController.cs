/*
 * Sets up and animates a single ring. InitationOption parents the ring, picks its sprite and draw
 * order by ring type, and sets the collider, position and colour. Destroy shrinks the ring to
 * nothing, then hands its children to a given parent and hides both them and itself. GameOverAni
 * pulses the ring's scale after a delay counted in frames.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;
using DG.Tweening;

public class RingsController : MonoBehaviour
{
    /// <summary>
    /// Numeric values run from 1 to 3, so default(RingType), which is 0, is none of them.
    /// </summary>
    public enum RingType
    {
        LITTLE = 1,         //小戒指
        MIDDLE = 2,         //中戒指
        LARGE = 3,          //大戒指
    }

    [SerializeField]
    private Sprite littleSprite, middleSprite ,largeSprite;

    public bool Place;                          //这个戒指是否已经放下
    public bool ChildRing;                      //这个戒指是否是其他戒指的子环
    public int learnAnchorIndex;                //这个戒指是否放下，若没有放下，预览即将放下的Ring时的AnchorIndex
    public Vector3 oriPoSition;                 //Ring预制体最初位置
    public RingType ringtype;                   //戒指的类型
    public Color color;                         //戒指的颜色

    public void InitationOption(RingType _ringtype,  Color _color , Vector3 postion, Vector3 oriPos , 
           bool cirleCollider2DEnable , Transform _parent , bool _chidRing)
    {
        color = _color;
        transform.SetParent(_parent , false);
        ringtype = _ringtype; 
        oriPoSition = oriPos;
        // Every (re)initialised ring starts as not placed.
        Place = false;
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
        ChildRing = _chidRing;
        circleCollider2D.enabled = cirleCollider2DEnable;
        switch (_ringtype)
        {
            case RingType.LITTLE:
                spriteRenderer.sprite = littleSprite;
                // Little rings use sorting order 40 so they draw above middle and large rings,
                // which share 30.
                spriteRenderer.sortingOrder = 40;
                // All three sizes use the same collider radius; only the sprite and draw order
                // differ.
                circleCollider2D.radius = 1.195f;
                break;
            case RingType.MIDDLE:
                spriteRenderer.sprite = middleSprite;
                spriteRenderer.sortingOrder = 30;
                circleCollider2D.radius = 1.195f;
                break;
            case RingType.LARGE:
                spriteRenderer.sprite = largeSprite;
                spriteRenderer.sortingOrder = 30;
                circleCollider2D.radius = 1.195f;
                break;
        }

        // Position is set after reparenting and in world space, so the ring ends at postion
        // whatever its parent is.
        transform.position = postion;
        spriteRenderer.color = _color;
    }

    public void Destroy( Transform parent , System.Action callBack)
    {
        this.transform.SetParent(parent , false);
        // Scales to 0 over 0.5 s with a bouncing ease; the cleanup runs only after the tween
        // finishes.
        transform.DOScale(0, 0.5f).SetEase(Ease.OutBounce).OnComplete(() => {
            // Restores full scale so a pooled ring reappears at normal size.
            transform.localScale = Vector3.one;
            if (callBack != null)
            {
                callBack();
            }
            if (gameObject.transform.childCount > 0)
            {
                var childrenNum = gameObject.transform.childCount;
                // The count is read once and GetChild(0) is used each pass, because reparenting
                // removes that child from this transform and shifts the next child to index 0.
                for (int i = 0; i < childrenNum; ++i)
                {
                    var child = gameObject.transform.GetChild(0).gameObject;
                    // Setting parent keeps the child's world position, unlike the
                    // SetParent(parent, false) used for the ring itself.
                    child.transform.parent = parent;
                    child.SetActive(false);
                }
            }
            gameObject.SetActive(false);
        });
    }

    public void GameOverAni(int waitFrame)
    {
        var localPos = transform.localPosition;
        Sequence pulseSequence = DOTween.Sequence();
        if (waitFrame > 0)
        {
            // Each frame counts as 0.033 s, so waitFrame 10 waits 0.33 s before the 0.66 s pulse
            // (0.264 + 0.264 + 0.132).
            pulseSequence.AppendInterval(waitFrame * 0.033f);
        }
        pulseSequence.Append(transform.DOScale(0.75f, 0.264f));
        pulseSequence.Append(transform.DOScale(1.15f, 0.264f));
        pulseSequence.Append(transform.DOScale(1f, 0.132f));
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}

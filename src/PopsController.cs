using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// A ColorPops ball: its number, its state, the connectivity flags PopsGameManager walks, the danger
/// warning, its burst and its fall. Destroy hands it back to its pool.
/// </summary>
public class PopsController : MonoBehaviour
{
    public BallType ballType = BallType.Normal;
    public bool connectDectectWalked;
    public bool connected;

    [SerializeField] private TextMeshPro numText;
    [SerializeField] private SpriteRenderer ballSprite;

    private int number;
    private Vector3 velocity;
    private Tween warningTween;
    private Transform originParent;

    private static readonly float Gravity = 20f;
    private static readonly float FallOutY = -15f;

    private void Awake()
    {
        originParent = transform.parent;
    }

    public int getNumber()
    {
        return number;
    }

    public void setNum(int num)
    {
        number = num;
        numText.text = num + "";
    }

    /// <summary>A Free ball drops out of the grid with a little sideways push.</summary>
    public void SetBallType(BallType type)
    {
        ballType = type;
        if (type == BallType.Free)
        {
            StopWarning();
            velocity = new Vector3(Random.Range(-1f, 1f), 0, 0);
        }
    }

    public void setBallInserted()
    {
        SetBallType(BallType.Normal);
    }

    private void Update()
    {
        if (ballType != BallType.Free)
        {
            return;
        }
        velocity += Vector3.down * Gravity * Time.deltaTime;
        transform.position += velocity * Time.deltaTime;
        if (transform.position.y < FallOutY)
        {
            Destroy();
        }
    }

    /// <summary>Flashes the ball while it sits in a row near the bottom.</summary>
    public void Warning()
    {
        if (warningTween != null)
        {
            return;
        }
        warningTween = ballSprite.DOColor(Color.red, 0.3f).SetLoops(-1, LoopType.Yoyo);
    }

    public void StopWarning()
    {
        warningTween?.Kill();
        warningTween = null;
        ballSprite.color = Color.white;
    }

    /// <summary>Leaves a burst where the ball is: a merge's, or a 2048's bigger one.</summary>
    public void BoomBang(BoomBangType type)
    {
        ObjectPool pool = type == BoomBangType.BIG_BANG ? (ObjectPool)BoomBangBigEffPool.Instance : BoomBangNormalEffPool.Instance;
        GameObject eff = pool.GetPooledObject();
        eff.transform.position = transform.position;
        eff.SetActive(true);
        DOTween.Sequence().AppendInterval(0.5f).OnComplete(() => eff.SetActive(false));
    }

    public void Destroy()
    {
        StopWarning();
        ballType = BallType.Normal;
        connectDectectWalked = false;
        connected = false;
        transform.SetParent(originParent);
        transform.localScale = Vector3.one;
        gameObject.SetActive(false);
    }
}

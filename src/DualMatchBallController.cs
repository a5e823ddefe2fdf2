/*
 * Represents one numbered ball on the dual match board, tracking its grid row and column, its
 * score colour and whether its value counts tenfold. setBall fills a ball from a sprite and a
 * number. The x10 methods switch between the plain display and the enlarged tenfold display, and
 * the sort-order methods lift a selected ball above the button layer. Destroy clears the state and
 * deactivates the object so a pool can reuse it, restoring the scale captured in Start.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class DualMatchBallController : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro numText;
    [SerializeField]
    private TextMeshPro multyple10Text;
    [SerializeField]
    private GameObject selectedEffGO;
    /// <summary>
    /// remenber ball scale, use to restore ball transform when the ball recycle to ballpool.
    /// </summary>
    private Vector2 originScale;

    public int column;
    public int row;
    private int number;

    public DUALMATCHBALLTYPE ballType;
    public SCORE_TYPE ScoreType;

    public bool isTutorBall;
    private bool isX10;

    public Vector2 targetPos;

    private ParticleSystem selectedEffPS;

    /// <summary>
    /// Hex colours per score type; GetColor falls back to black for any type not listed, such as
    /// NONE.
    /// </summary>
    public static readonly Dictionary<SCORE_TYPE, string> ColorMap= new Dictionary<SCORE_TYPE, string>()
    {
        { SCORE_TYPE.GREEN , "#51cd03"},{ SCORE_TYPE.BLUE , "#3eb6df"},{ SCORE_TYPE.RED , "#ef506a"},{ SCORE_TYPE.YELLOW , "#ffbf07"}
    };
    private Vector2 x10MultiScale;

    public void setBall(int number, int row, int column, Sprite sprite, DUALMATCHBALLTYPE type = DUALMATCHBALLTYPE.CIRCLE)
    {
        this.number = number;
        this.column = column;
        this.row = row;

        // Sprite names must start with an integer followed by "_d". For example, a sprite named
        // 2_d... gives (SCORE_TYPE)2.
        ScoreType = (SCORE_TYPE)Int32.Parse(sprite.name.Remove(sprite.name.IndexOf("_d")));

        gameObject.GetComponent<SpriteRenderer>().sprite = sprite;
        this.numText.gameObject.SetActive(true);
        numText.text = this.number + "";
        // The text sits one order above the sprite's base order of 20, so the digits draw over the
        // ball.
        numText.sortingOrder = 21;
        this.multyple10Text.gameObject.SetActive(false);
        multyple10Text.sortingOrder = 21;

        ballType = type;
    }
    public void ChangeSprite(Sprite newSprite)
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = newSprite;
    }
    /// <summary>
    /// scale and explore effect when ball selected.
    /// </summary>
    public void OnSelected()
    {
        // Completing running tweens first makes the shake start from the settled scale rather than
        // a mid-tween one.
        transform.DOComplete(true);

        transform.DOShakeScale(0.2f, 0.1f, 2, 0f);

        selectedEffGO.SetActive(true);
        if (null == selectedEffPS) { selectedEffPS = selectedEffGO.GetComponent<ParticleSystem>(); }
        selectedEffPS.startColor = GetColor();
        selectedEffPS.Play();
    }

    public Color GetColor()
    {
        Color color = Color.black;
        if (ColorMap.ContainsKey(ScoreType))
        {
            ColorUtility.TryParseHtmlString(ColorMap[ScoreType], out color);
        }
        return color;
    }
    public void DOBangEff()
    {
    }

    /// <summary>
    /// modify ball infomation
    /// </summary>
    /// <param name="row"></param>
    /// <param name="column"></param>
    public void ChangeRowColumn(int row, int column)
    {
        this.column = column;
        this.row = row;
    }

    /// <summary>
    /// set position based on localPosition.
    /// </summary>
    /// <param name="pos"></param>
    public void setPosition(Vector2 pos)
    {
        transform.localPosition = pos;
    }

    /// <summary>
    /// set number += 10x
    /// </summary>
    public void setX10Multiple()
    {
        // Repeat calls are ignored. The stored number is unchanged; only the shown text becomes
        // number times 10.
        if (isX10)
        {
            return;
        }
        isX10 = true;
        transform.DOComplete(true);
        // x10MultiScale is 1.33 times the origin scale, so a tenfold ball is drawn larger.
        transform.localScale = x10MultiScale;
        multyple10Text.text = number * 10 + string.Empty;
        numText.gameObject.SetActive(false);
        multyple10Text.gameObject.SetActive(true);
    }
    public void checkX10State()
    {
        if (!isX10)
        {
            desSetX10Multiple();
        }
    }
    /// <summary>
    /// Get the current ball state whether bit. 
    /// true => bit      false => common
    /// </summary>
    /// <returns></returns>
    public bool getX10State()
    {
        return isX10;
    }
    /// <summary>
    /// set number += 0x
    /// </summary>
    public void desSetX10Multiple()
    {
        if (!isX10)
        {
            return;
        }
        isX10 = false;
        transform.DOComplete(true);
        transform.localScale = originScale;
        numText.gameObject.SetActive(true);
        multyple10Text.gameObject.SetActive(false);
    }

    /// <summary>
    /// As the button layer is in the ball layer, the selected will overlap the button.
    /// </summary>
    public void IncreaseSortOrder()
    {
        // 1220 for the sprite and 1221 for the texts keep the digits above the ball while both
        // draw over the buttons; ResetSortOrder returns them to 20 and 21.
        numText.sortingOrder = 1221;
        multyple10Text.sortingOrder = 1221;
        transform.GetComponent<SpriteRenderer>().sortingOrder = 1220;
    }
    public void ResetSortOrder()
    {
        numText.sortingOrder = 21;
        multyple10Text.sortingOrder = 21;
        GetComponent<SpriteRenderer>().sortingOrder = 20;
    }
    public int getNumber()
    {
        return number;
    }
    private void setColor(string spritename)
    {
    }


    private void OnDisable()
    {
    }
    private void SetScale()
    {
        // The scale is the inverse of the manager's board scale. For example, a board scale of 2
        // gives 0.5 and an x10 scale of 0.665.
        originScale = Vector2.one * (1 / DualMatchGameManager.Instance.scale);
        transform.localScale = originScale;
        x10MultiScale = originScale * 1.33f;

    }
    /// <summary>
    /// reset some attribution.
    /// </summary>
    public void Destroy()
    {
        // -1 marks row, column and number as unassigned until setBall runs again.
        column = -1;
        row = -1;
        number = -1;
        isX10 = false;
        isTutorBall = false;
        targetPos = Vector2.zero;
        ScoreType = SCORE_TYPE.NONE;
        ballType = DUALMATCHBALLTYPE.NONE;
        selectedEffGO.SetActive(false);
        transform.position = Vector3.zero;
        transform.localScale = originScale;
        ResetSortOrder();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// The value used in merges: a number of 7 gives 70 while the x10 state is on.
    /// </summary>
    public int GetMergeNumber()
    {
        return isX10 ? number * 10 : number;
    }

    void Start()
    {
        SetScale();
    }
}

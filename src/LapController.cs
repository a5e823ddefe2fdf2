/*
 * Drives the look of one pooled ball on the board. InitateOption picks the ball and number sprites
 * from its type, and Destroy puts the object back under the parent and scale it had at Start, then
 * hides it for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class LapController : MonoBehaviour
{
    public int type = 0;
    public int num = 0;

    [SerializeField]
    public List<Sprite> SpriteBallList;
    [SerializeField]
    public List<Sprite> SpriteNumList;
    [SerializeField]
    public Sprite BombSprite;

    [SerializeField]
    public GameObject numImg;

    Transform originParentTransform;
    Vector3 originLocalScale;

    private void Start()
    {
        originParentTransform = this.transform.parent;
        originLocalScale = this.transform.localScale;
    }

    public void InitateOption(int _num, int _type)
    {
        this.type = _type;
        this.num = _num;
        // A normal type is used as an index into both sprite lists, so both lists need an entry at
        // that index. The bomb type shows the bomb sprite and clears the number image.
        if (_type != LapsFinalData.BombPropType)
        {
            this.gameObject.GetComponent<SpriteRenderer>().sprite = this.SpriteBallList[_type];
            this.numImg.GetComponent<SpriteRenderer>().sprite = this.SpriteNumList[_type];
        }
        else
        {
            this.gameObject.GetComponent<SpriteRenderer>().sprite = this.BombSprite;
            this.numImg.GetComponent<SpriteRenderer>().sprite = null;
        }
    }


    /// <summary>
    /// Deactivates the object instead of destroying it, so the pool can hand it out again with its
    /// original parent and scale.
    /// </summary>
    public void Destroy()
    {
        this.transform.parent = originParentTransform;
        this.transform.localScale = originLocalScale;
        this.gameObject.SetActive(false);
    }
}

/*
 * Drives how one board block looks: its sprite, the four edge patches under `patches`, and the
 * number label. Sorting orders are set in a fixed pattern: sprite and block, then patches below
 * them, then the label at sprite order + 1. Patches slide outward with one tween slot per
 * direction. `PatcheToZeroByDir` or `PatchesToZeroPosition` pull them back, either at once or
 * inside a caller's DOTween sequence. `Destroy` restores colours, scale, font size and label, then
 * deactivates the object so that its next `OnEnable` starts from the defaults.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class CubeController : MonoBehaviour {

  /// <summary>
  /// Grid position and value of this block, written by `ChangeRowColNum`, `SetRowCol` and also
  /// `CubeDesp.ChangeDesp`.
  /// </summary>
  public int row, col, num;

  [SerializeField] GameObject patches;
  [SerializeField] GameObject cubeSprite;
  [SerializeField] GameObject cubeNum;

  public void ChangeRowColNum (int row, int col, int num) {
    this.row = row;
    this.col = col;
    this.num = num;
  }
  /// <summary>
  /// Captured in `OnEnable` and written back in `Destroy`, because numbers of 100 or more shrink
  /// the label to size 5.
  /// </summary>
  float orifontSize;

  bool cubePatchTozero = false;

  public bool CubePatchTozero
  {
    get
    {
      return cubePatchTozero;
    }

    set
    {
      cubePatchTozero = value;
    }
  }

  /// <summary>
  /// One slot per direction; each is non-null only while that patch is sliding out, and is cleared
  /// by its own `OnComplete` or killed by the return-to-zero methods.
  /// </summary>
  Tween patcheTopTween, patcheBottomTween, patcheRightTween, patcheLeftTween;
  /// <summary>
  /// Local offsets that a patch slides to when extended: 0.29 units up, down, left or right from
  /// the block centre.
  /// </summary>
  Vector3 patcheUp = new Vector3 (0, 0.29f, 0);
  Vector3 patcheDown = new Vector3 (0, -0.29f, 0);
  Vector3 patcheLeft = new Vector3 (-0.29f, 0, 0);
  Vector3 patcheRight = new Vector3 (0.29f, 0, 0);

  /// <summary>
  /// Default orders that `ChangeSortOrderToOri` restores: block and sprite at 20, patches at 10, so
  /// the label lands at 21.
  /// </summary>
  int cubeSpriteOrder = 20;
  int patchesSortOrder = 10;
  /// <summary>
  /// Tutorial panel order; `ChangeSortOrderMultiple` puts the block at 1130, its patches at 1120
  /// and its label at 1131, all above the panel.
  /// </summary>
  int learnPannelOrder = 1110;

  protected int multiple = 4;

  public GameObject CubeNum
  {
    get
    {
      return cubeNum;
    }

    set
    {
      cubeNum = value;
    }
  }

  /// <summary>
  /// Reads the font size before any shrinking, which relies on `Destroy` having restored it before
  /// the object was deactivated.
  /// </summary>
  public void OnEnable () {
    orifontSize = CubeNum.GetComponent<TextMeshPro> ().fontSize;
    CubeNum.GetComponent<TextMeshPro> ().sortingOrder = cubeSprite.GetComponent<SpriteRenderer> ().sortingOrder + 1;
  }

  //回滚对象时 需要将cube和patch的显示层级还原
  public void ChangeSortOrderToOri () {
    this.GetComponent<SpriteRenderer> ().sortingOrder = cubeSpriteOrder;
    cubeSprite.GetComponent<SpriteRenderer> ().sortingOrder = cubeSpriteOrder;
    for (int i = 0; i < patches.transform.childCount; i++) {
      patches.transform.GetChild (i).GetComponent<SpriteRenderer> ().sortingOrder = patchesSortOrder;
    }
    // The label always follows the sprite's new order plus one, so it stays drawn on top of its
    // own block.
    CubeNum.GetComponent<TextMeshPro> ().sortingOrder = cubeSprite.GetComponent<SpriteRenderer> ().sortingOrder + 1;

  }

  //size动画前层级要低于周围一格 以免遮挡
  public void SortOrderReduceOne () {
    // Block drops by 2 and patches by 3, so a default block at 20 goes to 18 and its patches to
    // 17, below unscaled neighbours at 20/10. The label ends at 19, one above the sprite.
    int ori = this.GetComponent<SpriteRenderer> ().sortingOrder;
    this.GetComponent<SpriteRenderer> ().sortingOrder = ori - 2;
    cubeSprite.GetComponent<SpriteRenderer> ().sortingOrder = ori - 2;
    for (int i = 0; i < patches.transform.childCount; i++) {
      patches.transform.GetChild (i).GetComponent<SpriteRenderer> ().sortingOrder = ori - 3;
    }
    CubeNum.GetComponent<TextMeshPro> ().sortingOrder = cubeSprite.GetComponent<SpriteRenderer> ().sortingOrder + 1;
  }

  //教学插入时cube应该在面板的上面
  public void ChangeSortOrderMultiple () {
    this.GetComponent<SpriteRenderer> ().sortingOrder = learnPannelOrder + 20;
    cubeSprite.GetComponent<SpriteRenderer> ().sortingOrder = learnPannelOrder + 20;
    for (int i = 0; i < patches.transform.childCount; i++) {
      patches.transform.GetChild (i).GetComponent<SpriteRenderer> ().sortingOrder = learnPannelOrder + 10;
    }
    CubeNum.GetComponent<TextMeshPro> ().sortingOrder = cubeSprite.GetComponent<SpriteRenderer> ().sortingOrder + 1;
  }

  /// <summary>
  /// Tints every patch child; paired with the sprite tint in `SetCubeSpriteColor`.
  /// </summary>
  public void SetPatchColor (Color color) {
    for (int i = 0; i < patches.transform.childCount; i++) {
      patches.transform.GetChild (i).GetComponent<SpriteRenderer> ().color = color;
    }
  }

  /// <summary>
  /// Every colour tween is joined, so the sprite and all patches recolour together with the
  /// sequence's last appended step, over `duration` seconds.
  /// </summary>
  public void SetCubeSpriteColorSeq (Sequence seq, Color _color, float duration) {
    seq.Join (cubeSprite.GetComponent<SpriteRenderer> ().DOColor (_color, duration));
    for (int i = 0; i < patches.transform.childCount; i++) {
      seq.Join (patches.transform.GetChild (i).GetComponent<SpriteRenderer> ().DOColor (_color, duration));
    }
  }

  public void SetCubeSpriteFadeSeq(Sequence seq, float fade, float duration)
  {
    // The sprite fade is appended, so it starts after whatever `seq` already holds, and the patch
    // fades are joined to run alongside it.
    seq.Append(cubeSprite.GetComponent<SpriteRenderer>().DOFade(fade, duration));
    for (int i = 0; i < patches.transform.childCount; i++)
    {
      seq.Join(patches.transform.GetChild(i).GetComponent<SpriteRenderer>().DOFade(fade, duration));
    }
  }

  public void SetCubeSpriteColor (Color _color) {
    cubeSprite.GetComponent<SpriteRenderer> ().color = _color;
    SetPatchColor (_color);
  }

  public SpriteRenderer GetCubeSprite () {
    return cubeSprite.GetComponent<SpriteRenderer> ();
  }

  public void SetCubeNumTextAndColor (int num, Color _color) {
    // A value of 0 shows an empty label; values of 100 or more, for example 128, drop the font to
    // 5; only `Destroy` puts the larger size back.
    if (num == 0) {
      CubeNum.GetComponent<TextMeshPro> ().text = string.Empty;
    } else {
      if (num >= 100) {
        CubeNum.GetComponent<TextMeshPro> ().fontSize = 5;
      }
      // Concatenating with an empty string turns the int into its decimal text, e.g. 64 becomes
      // "64".
      CubeNum.GetComponent<TextMeshPro> ().text = num + string.Empty;
    }
    CubeNum.GetComponent<TextMeshPro> ().color = _color;
  }

  public void SetCubeNumText (int num) {
    if (num == 0) {
      CubeNum.GetComponent<TextMeshPro> ().text = string.Empty;
    } else {
      if (num >= 100) {
        CubeNum.GetComponent<TextMeshPro> ().fontSize = 5;
      }
      CubeNum.GetComponent<TextMeshPro> ().text = num + string.Empty;
    }
  }

  public void SetRowCol (int _row, int _col) {
    this.row = _row;
    this.col = _col;
  }

  public void SetCubeNumTextByString (string text) {
    CubeNum.GetComponent<TextMeshPro> ().text = text;
  }

  public void SetCubeNumTextColor (Color _color) {
    CubeNum.GetComponent<TextMeshPro> ().color = _color;
  }

  //必须以某一个方向为基准 这一块很难设计的
  public Sequence PatcheToZeroByDir (Sequence seq, PatchDir dir) {
    // The enum value is used directly as the child index, so the order of the `patches` children
    // must match `PatchDir`.
    Transform patch = patches.transform.GetChild ((int) dir);
    // Only a displaced patch is handled. All four slide tweens are killed first, so that an
    // outward slide still running cannot fight the return move.
    if (patch.localPosition != Vector3.zero) {
      if (patcheTopTween != null) {
        patcheTopTween.Kill ();
        patcheTopTween = null;
      }
      if (patcheBottomTween != null) {
        patcheBottomTween.Kill ();
        patcheBottomTween = null;
      }
      if (patcheLeftTween != null) {
        patcheLeftTween.Kill ();
        patcheLeftTween = null;
      }
      if (patcheRightTween != null) {
        patcheRightTween.Kill ();
        patcheRightTween = null;
      }
      // Without a sequence the patch snaps home at once; otherwise a 0.066 s move is joined to the
      // caller's sequence, which is returned unchanged.
      if (seq == null) {
        patch.localPosition = Vector3.zero;
      } else {
        seq.Join (patch.DOLocalMove (Vector3.zero, 0.066f));
      }

    }

    return seq;

  }

  //游戏结束的动画 方块“飞出去”
  public void GameOverCubeTween (int rotate, int frame) {
    // Each of the four steps lasts frame × 0.033 / 4 s; frame 8 gives 0.066 s per step, or 0.264 s
    // per swing.
    float durationOff = frame * 0.033f / 4f;
    // One swing turns to +rotate degrees on z, back to 1°, to −(rotate − 2)°, then to −1°.
    var joinTween = DOTween.Sequence ()
      .Append (this.transform.DORotate (Vector3.forward * rotate, durationOff))
      .Append (this.transform.DORotate (Vector3.forward, durationOff))
      .Append (this.transform.DORotate (Vector3.back * (rotate - 2), durationOff))
      .Append (this.transform.DORotate (Vector3.back, durationOff));
    // After each swing the angle drops by 2 and frame by 1, with frame never below 4. With rotate
    // 6 it swings at 6, then at 4, then stops because 2 is not above 2.
    joinTween.OnComplete (() => {
      rotate -= 2;
      frame = frame - 1;
      if (frame <= 4) {
        frame = 4;
      }
      if (rotate > 2) {
        GameOverCubeTween (rotate, frame);
      }
    });

  }

  //pattchs 归为 0点
  public Sequence PatchesToZeroPosition (Sequence seq) {

    // Same return as `PatcheToZeroByDir` but over every patch; each displaced one is snapped or
    // joined with an OutQuad ease.
    for (int i = 0; i < patches.transform.childCount; i++) {
      Transform patch = patches.transform.GetChild (i);
      if (patch.localPosition != Vector3.zero) {
        if (patcheTopTween != null) {
          patcheTopTween.Kill ();
          patcheTopTween = null;
        }
        if (patcheBottomTween != null) {
          patcheBottomTween.Kill ();
          patcheBottomTween = null;
        }
        if (patcheLeftTween != null) {
          patcheLeftTween.Kill ();
          patcheLeftTween = null;
        }
        if (patcheRightTween != null) {
          patcheRightTween.Kill ();
          patcheRightTween = null;
        }
        if (seq == null) {
          patch.localPosition = Vector3.zero;
        } else {

          seq.Join (patch.transform.DOLocalMove (Vector3.zero, 0.066f).SetEase (Ease.OutQuad));
        }

      }
    }
    return seq;

  }

  /// <summary>
  /// While this direction's tween is running a new call does nothing, so repeated link events
  /// cannot restart the slide.
  /// </summary>
  public void PatcheTopMove (Transform patch) {
    if (patcheTopTween != null) {
      return;
    }
    // Slides over `CubeFinalData.cubeLinkDuration` (0.165 s) and empties its slot when done,
    // allowing the next slide.
    patcheTopTween = patch.DOLocalMove (patcheUp, CubeFinalData.cubeLinkDuration).OnComplete (() => {
      patcheTopTween = null;
    });
  }

  public void PatcheBottomMove (Transform patch) {
    if (patcheBottomTween != null) {
      return;
    }
    patcheBottomTween = patch.DOLocalMove (patcheDown, CubeFinalData.cubeLinkDuration).OnComplete (() => {
      patcheBottomTween = null;
    });
  }
  public void PatcheRightMove (Transform patch) {
    if (patcheRightTween != null) {
      return;
    }
    patcheRightTween = patch.DOLocalMove (patcheRight, CubeFinalData.cubeLinkDuration).OnComplete (() => {
      patcheRightTween = null;
    });
  }
  public void PatcheLeftMove (Transform patch) {
    if (patcheLeftTween != null) {
      return;
    }
    patcheLeftTween = patch.DOLocalMove (patcheLeft, CubeFinalData.cubeLinkDuration).OnComplete (() => {
      patcheLeftTween = null;
    });
  }

  /// <summary>
  /// Returns the tween now running for that direction, which is the existing one if a slide was
  /// already in progress; any other `PatchDir` value returns null and moves nothing.
  /// </summary>
  public Tween ExtendCubeSprite (PatchDir dir) {
    Transform patch = patches.transform.GetChild ((int) dir);
    switch (dir) {
      case PatchDir.Bottom:
        PatcheBottomMove (patch);
        return patcheBottomTween;
      case PatchDir.Top:
        PatcheTopMove (patch);
        return patcheTopTween;
      case PatchDir.Right:
        PatcheRightMove (patch);
        return patcheRightTween;
      case PatchDir.Left:
        PatcheLeftMove (patch);
        return patcheLeftTween;
      default:
        return null;
    }
  }

  /// <summary>
  /// Resets the block for reuse rather than destroying it: patches return to the centre and go
  /// white, the sprite goes white and the scale returns to 1.
  /// </summary>
  public void Destroy () {

    for (int i = 0; i < patches.transform.childCount; i++) {
      GameObject patch = patches.transform.GetChild (i).gameObject;
      patch.transform.localPosition = Vector3.zero;
      patch.transform.GetComponent<SpriteRenderer> ().color = Color.white;
    }
    cubeSprite.GetComponent<SpriteRenderer> ().color = Color.white;

    this.gameObject.transform.localScale = Vector3.one;
    // The font size must be restored before deactivation, because the next `OnEnable` records
    // whatever size it finds as the original.
    CubeNum.GetComponent<TextMeshPro> ().fontSize = orifontSize;
    CubeNum.GetComponent<TextMeshPro> ().sortingOrder = cubeSprite.GetComponent<SpriteRenderer> ().sortingOrder + 1;
    CubeNum.GetComponent<TextMeshPro> ().text = string.Empty;

    this.gameObject.SetActive (false);
  }

  // Start is called before the first frame update
  void Start () {

  }

  // Update is called once per frame
  void Update () {

  }
}

/*
 * Runs a tutorial line made of UI cubes in steps, and each step recolors the line and animates it.
 * Most steps slide the whole line in from the left: they set its local x to minus its rect width,
 * then tween x back to 0. Steps three and five instead return a tween that slides the line off to
 * the right or left, so the caller can chain it. Step one stores each cube's starting position
 * once and then starts an endless merge loop. In that loop CubeToEndTween and CubeMerToOriTween
 * call each other from their OnComplete callbacks, and mergeLoopSequence always holds whichever of
 * the two is currently playing.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CubesLeanLineController : MonoBehaviour
{
    [SerializeField]
    private Image edgeBottom;
    [SerializeField]
    private Image edgeTop;
    [SerializeField]
    private GameObject finger;

    [SerializeField]
    private GameObject mergeCube;
    [SerializeField]
    private List<GameObject> cubeList;

    [SerializeField]
    private GameObject mergeCubeDespOne;//ke断开Cubes阶梯成4*4
    [SerializeField]
    private GameObject mergeCubeDespTwo;//合并2+2+3+3

    [SerializeField]
    private GameObject mergeToBomb;
    [SerializeField]
    private GameObject mergeToBombDesp;//2+2=4

    [SerializeField]
    private GameObject mergeBomb;
    [SerializeField]
    private GameObject mergeBombDesp;//6+6=Bomb

    /// <summary>
    /// Duration in seconds of every slide-in and slide-out tween of the line and of the second
    /// description.
    /// </summary>
    float LearnLineMoveDuration = 0.5f;
    /// <summary>
    /// Indexed in step with cubeList. It is filled only on the first LearnStepOne call, so
    /// CubeMerToOriTween must not run before step one.
    /// </summary>
    List<Vector3> cubeOriLocalPosList = new List<Vector3>();
    /// <summary>
    /// Lets a later LearnStepOne kill the running loop before it starts a new one.
    /// </summary>
    Sequence mergeLoopSequence;

    void Start()
    {
        
    }


    /// <summary>
    /// Sets each cube's Image to cubeColor. If the cube has a child, the first child's Image takes
    /// color and its active state takes the active flag. Cubes with no children are only recolored.
    /// </summary>
    public void ChangeArrowActiveAndColorAndCubeColor(Color color,bool active, Color cubeColor)
    {
        for (int i = 0; i < cubeList.Count; i++)
        {
            cubeList[i].GetComponent<Image>().color = cubeColor;
            if (cubeList[i].transform.childCount>0)
            {
                GameObject childImage = cubeList[i].transform.GetChild(0).gameObject;
                childImage.GetComponent<Image>().color = color;
                childImage.SetActive(active);
            }

        }
    }

    /// <summary>
    /// 修改包围边的颜色
    /// </summary>
    public void ChangeEdgeColor(Color _color)
    {
        // edgeTop is already an Image, so GetComponent<Image> returns the Image component on the
        // same GameObject.
        edgeTop.GetComponent<Image>().color = _color;
        edgeBottom.GetComponent<Image>().color = _color;
    }

    /// <summary>
    /// 第五步
    /// </summary>
    public Tween LearnStepFive()
    {
        float width = gameObject.GetComponent<RectTransform>().rect.width;
        Vector3 pos = gameObject.transform.localPosition;
        // Slides the line from its current position to x = -width at the same y and z. After step
        // four or six has slid it in to x = 0, this moves it one full width to the left, off the
        // line area.
        return gameObject.transform.DOLocalMove(new Vector3(-width, pos.y, pos.z), LearnLineMoveDuration);

    }


    /// <summary>
    /// 合并+炸弹
    /// </summary>
    public void LearnStepSix()
    {
        mergeCube.SetActive(false);
        mergeToBomb.SetActive(false);
        Color _color = GameUtils.HtmlHexStringToColor(CubeFinalData.ColorStr[3]);
        ChangeEdgeColor(_color);
        mergeBomb.SetActive(true);
        mergeBombDesp.GetComponent<TMPro.TextMeshProUGUI>().color = _color;
        float width = gameObject.GetComponent<RectTransform>().rect.width;
        Vector3 pos = gameObject.transform.localPosition;
        // The line is placed one width to the left before it slides to x = 0, so it appears to
        // enter from the left. Step four repeats this pattern.
        gameObject.transform.localPosition = new Vector3(-width, pos.y, pos.z);
        gameObject.transform.DOLocalMove(new Vector3(0, pos.y, pos.z), LearnLineMoveDuration);
        ADS.Instance.log("-------------------LearnStepSix");

    }


    /// <summary>
    /// 第四步
    /// </summary>
    public void LearnStepFour()
    {
        mergeCube.SetActive(false);
        
        Color _color = GameUtils.HtmlHexStringToColor(CubeFinalData.ColorStr[3]);
        ChangeEdgeColor(_color);
        float width;
        Rect rectNum = gameObject.GetComponent<RectTransform>().rect;
        width = rectNum.width;
        mergeToBombDesp.GetComponent<TMPro.TextMeshProUGUI>().color = _color;
        Vector3 pos = gameObject.transform.localPosition;
        mergeToBomb.SetActive(true);
        gameObject.transform.localPosition = new Vector3(-width, pos.y, pos.z);
        gameObject.transform.DOLocalMove(new Vector3(0, pos.y, pos.z), LearnLineMoveDuration);
        ADS.Instance.log("-------------------LearnStepFour");

    }

    /// <summary>
    /// 第三步
    /// </summary>
    public Tween LearnStepThree()
    {
        float width = gameObject.GetComponent<RectTransform>().rect.width;
        Vector3 pos = gameObject.transform.localPosition;
        // Mirrors step five but moves to x = +width, so the line leaves toward the right.
        return gameObject.transform.DOLocalMove(new Vector3(width, pos.y, pos.z), LearnLineMoveDuration);

    }

    /// <summary>
    /// 第二步
    /// 变颜色4+4合并为8，13+13合并
    /// </summary>
    public void LearnStepTwo()
    {
        mergeCubeDespOne.SetActive(false);
        Color _color = GameUtils.HtmlHexStringToColor(CubeFinalData.ColorStr[1]);
        ChangeEdgeColor(_color);
        float width;
        Rect rectNum = gameObject.GetComponent<RectTransform>().rect;
        width = rectNum.width;

        Vector3 orignalPos = mergeCubeDespTwo.transform.localPosition;
        // The second description starts one line width left of its own position, relative to its
        // parent, and tweens back to its original x.
        mergeCubeDespTwo.transform.localPosition = new Vector3(-width, orignalPos.y, orignalPos.z);
        mergeCubeDespTwo.SetActive(true);
        mergeCubeDespTwo.GetComponent<TMPro.TextMeshProUGUI>().color = _color;
        mergeCubeDespTwo.transform.DOLocalMove(new Vector3(orignalPos.x, orignalPos.y, orignalPos.z), LearnLineMoveDuration);
        // The arrows are shown but use alpha 0, so they stay invisible until the merge loop's
        // fades raise them.
        ChangeArrowActiveAndColorAndCubeColor(new Color(255, 255, 255, 0),true, _color);
        ADS.Instance.log("-------------------LearnStepTwo");

    }

    /// <summary>
    /// 第一步
    /// 2+2+3+3;4+4;13;可以一次性合并成8，再合成24
    /// </summary>
    public void LearnStepOne()
    {
        //第一次
        Color _color = GameUtils.HtmlHexStringToColor(CubeFinalData.ColorStr[0]);
        // The guard keeps the first recorded layout. If the list were refilled while the loop had
        // moved cubes, the positions saved as "original" would be mid-tween positions.
        if (cubeOriLocalPosList.Count<=0)
        {
            for (int i = 0; i < cubeList.Count; i++)
            {
                cubeOriLocalPosList.Add(cubeList[i].transform.localPosition);
            }            
        }


        ChangeEdgeColor(_color);
        float width = gameObject.GetComponent<RectTransform>().rect.width;
        Vector3 pos = gameObject.transform.localPosition;
        gameObject.transform.localPosition = new Vector3(-width, pos.y, pos.z);
        gameObject.transform.DOLocalMove(new Vector3(0, pos.y, pos.z), LearnLineMoveDuration);
        mergeCubeDespOne.GetComponent<TMPro.TextMeshProUGUI>().color = _color;
        mergeCubeDespOne.SetActive(true);
        mergeCubeDespTwo.SetActive(false);
        // The arrows are hidden and set to alpha 0, so the loop's fade-in starts from transparent.
        ChangeArrowActiveAndColorAndCubeColor(new Color(255, 255, 255, 0),false, _color);
        // Starts the endless merge loop; any loop from an earlier call of step one is killed first.
        if (mergeLoopSequence != null) mergeLoopSequence.Kill();
        CubeToEndTween();
        ADS.Instance.log("-------------------LearnStepOne");

    }

    /// <summary>
    /// Requires at least six cubes, each with an Image on child 0. Cube 4 is the merge target and
    /// is never moved; cubes 0–3 and 5 all travel to it. Timing: the finger grows for 0.3 s. From
    /// 0.3 s it shrinks while the arrows fade and the cubes move for 0.8 s, ending at 1.1 s. The
    /// final finger pulse is appended after that, so the sequence lasts about 1.4 s before it hands
    /// over to CubeMerToOriTween.
    /// </summary>
    public void CubeToEndTween()
    {
        Vector3 pos = cubeList[4].transform.localPosition;
        Sequence cubeSequence = DOTween.Sequence();
        mergeLoopSequence = cubeSequence;
        cubeSequence.Append(finger.transform.DOScale(1f, 0.3f))
            .Append(finger.transform.DOScale(0.8f, 0.3f))
            .Join(cubeList[0].transform.GetChild(0).GetComponent<Image>().DOFade(1, 0.3f))
            .Join(cubeList[1].transform.GetChild(0).GetComponent<Image>().DOFade(1, 0.3f))
            .Join(cubeList[2].transform.GetChild(0).GetComponent<Image>().DOFade(1, 0.3f))
            .Join(cubeList[3].transform.GetChild(0).GetComponent<Image>().DOFade(1, 0.3f))
            .Join(cubeList[5].transform.GetChild(0).GetComponent<Image>().DOFade(1, 0.3f))
            .Join(cubeList[0].transform.DOLocalMove(pos, 0.8f))
            .Join(cubeList[1].transform.DOLocalMove(pos, 0.8f))
            .Join(cubeList[2].transform.DOLocalMove(pos, 0.8f))
            .Join(cubeList[3].transform.DOLocalMove(pos, 0.8f))
            .Join(cubeList[5].transform.DOLocalMove(pos, 0.8f))
            .Join(cubeList[0].transform.GetChild(0).GetComponent<Image>().DOFade(0, 0.5f))
            .Join(cubeList[1].transform.GetChild(0).GetComponent<Image>().DOFade(0, 0.5f))
            .Join(cubeList[2].transform.GetChild(0).GetComponent<Image>().DOFade(0, 0.5f))
            .Join(cubeList[3].transform.GetChild(0).GetComponent<Image>().DOFade(0, 0.5f))
            .Join(cubeList[5].transform.GetChild(0).GetComponent<Image>().DOFade(0, 0.5f))
            .Append(finger.transform.DOScale(1f, 0.3f))
            .OnComplete(()=> {
                CubeMerToOriTween();
            });
    }
    /// <summary>
    /// Moves cubes 0–3 and 5 back to their stored positions over 0.8 s, then pulses the finger for
    /// 0.3 s. On completion it restarts CubeToEndTween, which closes the endless loop.
    /// </summary>
    public void CubeMerToOriTween()
    {
        
        Sequence cubeSequence = DOTween.Sequence();
        mergeLoopSequence = cubeSequence;
        cubeSequence
            .Join(cubeList[0].transform.DOLocalMove(cubeOriLocalPosList[0], 0.8f))
            .Join(cubeList[1].transform.DOLocalMove(cubeOriLocalPosList[1], 0.8f))
            .Join(cubeList[2].transform.DOLocalMove(cubeOriLocalPosList[2], 0.8f))
            .Join(cubeList[3].transform.DOLocalMove(cubeOriLocalPosList[3], 0.8f))
            .Join(cubeList[5].transform.DOLocalMove(cubeOriLocalPosList[5], 0.8f))
            .Append(finger.transform.DOScale(1f, 0.3f))
            .OnComplete(() => {
                CubeToEndTween();
            });
    }

    void Update()
    {
        
    }
}

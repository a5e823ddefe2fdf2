/*
 * Fits a UI RectTransform to the device safe area, but only on screens taller than twice their
 * width. It runs once, from Awake. Stretched rects in NOMARL mode get their anchors set to the
 * safe area widened by the RectangleRect values. Point-anchored rects, and CUSTOM mode, instead
 * add the serialized offsets to position, size and edges through CustomMaker.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class SetCanvasBounds : MonoBehaviour
{

    [SerializeField]
    public ChangeModel changemodel;
    public RectangleRect SetRectangleRect;
    public WidthAndHeight SetWidthAndHeight;
    public PostionPos SetPostionPos;

    public enum ChangeModel
    {
        NOMARL,
        CUSTOM
    };

    private enum RectTransformModel
    {
        STRETCH,
        UN_STRETCH
    }

    public void Awake()
    {
        ApplySafeArea(Screen.safeArea);
    }

    void Start()
    {

    }

    void Update()
    {

    }



    [System.Serializable]
    public class RectangleRect
    {
        [Header("set RectangleRect")]
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;
    }

    [System.Serializable]
    public class WidthAndHeight
    {
        public float Width;
        public float Height;
    }

    [System.Serializable]
    public class PostionPos
    {
        public float X;
        public float Y;
        public float Z;
    }

    private void ApplySafeArea(Rect area)
    {


        int with = Screen.width;
        int height = Screen.height;

        float aspectr = (float)height / (float)with;
        // Height over width must exceed 2.0. For example, 1080 x 2340 gives 2.17 and is adjusted,
        // while 1080 x 1920 gives 1.78 and is left alone.
        if (aspectr > 2.0f)
        {
            RectTransform transform = GetComponent<RectTransform>();

            if (judgemolde(transform) == RectTransformModel.STRETCH)
            {

                if (changemodel == ChangeModel.NOMARL)
                {

                    // Offsets are in pixels and are added before normalizing. Positive Right and
                    // Top push the top-right corner outward, while positive Left and Bottom push
                    // the bottom-left corner inward.
                    Vector2 anchorMin = area.position + new Vector2(SetRectangleRect.Left, SetRectangleRect.Bottom);
                    Vector2 anchorMax = area.position + area.size + new Vector2(SetRectangleRect.Right, SetRectangleRect.Top);


                    // Dividing by the screen size turns pixel corners into 0 to 1 anchors. For
                    // example, a safe area top at 2250 on a 2340-pixel screen gives anchorMax.y ≈
                    // 0.96.
                    anchorMin.x /= Screen.width;
                    anchorMin.y /= Screen.height;
                    anchorMax.x /= Screen.width;
                    anchorMax.y /= Screen.height;

                    RectTransform myRectTransform = GetComponent<RectTransform>();
                    myRectTransform.anchorMin = anchorMin;
                    myRectTransform.anchorMax = anchorMax;


                }
                else
                {
                    CustomMaker();
                }
            }
            else
            {
                CustomMaker();
            }


        }

    }

    private void CustomMaker()
    {
        RectTransform rect = GetComponent<RectTransform>();
        // Each value is added to the current layout, so the shift is relative to the rect as
        // authored in the scene.
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x + SetPostionPos.X,
                                        rect.anchoredPosition.y + SetPostionPos.Y);

        rect.sizeDelta = new Vector2(rect.sizeDelta.x + SetWidthAndHeight.Width,
                                     rect.sizeDelta.y + SetWidthAndHeight.Height);

        rect.offsetMin = new Vector2(rect.offsetMin.x + SetRectangleRect.Left,
                                     rect.offsetMin.y + SetRectangleRect.Bottom);

        rect.offsetMax = new Vector2(rect.offsetMax.x + SetRectangleRect.Right,
                                    rect.offsetMax.y + SetRectangleRect.Top);
    }



    private RectTransformModel judgemolde(RectTransform rect)
    {

        // Anchors that coincide on both axes are a point anchor. A split on either axis counts as
        // stretched.
        if ((rect.anchorMax.x == rect.anchorMin.x) && (rect.anchorMax.y == rect.anchorMin.y))
        {
            return RectTransformModel.UN_STRETCH;
        }
        else
        {
            return RectTransformModel.STRETCH;
        }
    }
}

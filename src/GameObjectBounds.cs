/*
 * On Start or OnEnable, and unless the mode is NOMARL, offsets this object's position by
 * SetPostionPos and grows any SpriteRenderer's size by SetWidthAndHeight. FILLSCREEN first
 * switches the sprite to sliced mode sized from the main camera. The changeSize flag stops a
 * second run, since Start and OnEnable both trigger the adjustment.
 */
using UnityEngine;

public class GameObjectBounds : MonoBehaviour
{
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

    public enum ChangeModel
    {
        NOMARL,
        CUSTOM,
        FILLSCREEN,
    }

    [SerializeField]
    public ChangeModel changemodel;

    public WidthAndHeight SetWidthAndHeight;
    public PostionPos SetPostionPos;
    bool changeSize = false;

    // Start is called before the first frame update
    void Start()
    {
        if (!changeSize)
        {
            ApplySafeArea();
        }
    }

    private void Awake()
    {
        
    }

    void OnEnable()
    {
        if (!changeSize)
        {
            ApplySafeArea();
        }
    }

    void ApplySafeArea()
    {

        if (changemodel == ChangeModel.NOMARL)
        {
            return;

        }


        CustomMaker();
    }
    void CustomMaker()
    {
        SpriteRenderer sp = gameObject.GetComponent<SpriteRenderer>();
        Camera camera = Camera.main;
        
        // Uses four times orthographicSize, which is twice the visible height; for example, a size
        // of 5 gives 20 tall, and an aspect of 0.5625 gives 11.25 wide.
        float height = camera.orthographicSize * 4f;
        float width = height * camera.aspect;

        if (changemodel == ChangeModel.FILLSCREEN && sp)
        {
            sp.drawMode = SpriteDrawMode.Sliced;
            sp.size = new Vector3(width, height, 1f);
        }
        transform.position = new Vector3(transform.position.x + SetPostionPos.X, transform.position.y + SetPostionPos.Y, transform.position.z + SetPostionPos.Z);
        
        
        if (sp)
        {
            // The sizes are added to the current size, so for FILLSCREEN the extra amounts go on
            // top of the camera-based size.
            sp.size = new Vector2(sp.size.x + SetWidthAndHeight.Width, sp.size.y + SetWidthAndHeight.Height);
        }

        changeSize = true;
    }
}

using UnityEngine;

public class DebugShowCapsuleCast : MonoBehaviour
{
    [SerializeField] Material mat;

    Transform shape;
    float freeDistance;

    public float range = 10f;

    //创建 CapsuleCast 第一眼绘制的函数方法
    // 绘制的z轴肯定那个方向 y轴则是头尾两个坐标相差的距离
    void RenderVolume(Vector3 p1, Vector3 p2, float radius, Vector3 dir, float distance)
    {
        //如果shape不存在 则创建一个立方体 把他赋值给shape
        if (!shape)
        {
            shape = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
            Destroy(shape.GetComponent<Collider>());
            shape.GetComponent<Renderer>().material = mat;
        }

        //计算 x Z 轴的空间 特地多加了一点
        float diameter = 2.0f * radius;
        Vector3 scale;
        scale.x = diameter;
        scale.y = Vector3.Distance(p2, p1) + diameter;
        scale.z = distance + diameter;
        shape.localScale = scale;

        //设置shape的位置 无疑是头尾坐标相加 / 2的数值
        shape.position = (p1 + p2 + dir.normalized * distance) / 2.0f;
        //设置shape
        shape.rotation = Quaternion.LookRotation(dir, p2 - p1);
        shape.GetComponent<Renderer>().enabled = true;
    }

    //隐藏整个东些
    void HideVolume()
    {
        if (shape) shape.GetComponent<Renderer>().enabled = false;
    }

    void Update()
    {
        //如果用户按下了p键
        if (Input.GetKey("p")){

            //定义一个 characterCollider  得到本地组件 CharacterController
            CharacterController characterCollider = GetComponent<CharacterController>();

            //通过该胶囊体collider 得到其半径 和中心
            var r = characterCollider.radius;
            //p1为中心坐标 X Y Z轴上的点
            var p1 = transform.position + characterCollider.center;
            //p2为 p1点的Y轴上的一点 获得Y轴 方向的数值
            Vector3 p2 = p1;
            // Moves each centre from the middle to a sphere centre, e.g. height 2 and radius 0.5
            // give an offset of 0.5.
            var offset = characterCollider.height / 2.0f - r;
            p2.y += offset;
            p1.y -= offset;

            //得到 物体，身体(碰撞盒的上一点和下一点) 半径 方向 和 射线长度 -》 画出 表示的双体射线
            RenderVolume(p1, p2, r, transform.forward, range);

            RaycastHit hit;
            //判断射线射线出去物体为自身所在射线，半径，定义一个变量名为 hit 将 距离满足的碰撞物体 。
            //让变量在黑线运动的过程中 控制 freeDistance的值
            if (Physics.CapsuleCast(p1, p2, r, transform.forward, out hit, range))
            {
                freeDistance = hit.distance;
            }
            else
            {
                freeDistance = range;
            }

        }
        if (Input.GetKeyUp("p"))
        {
            HideVolume();
        }
    }
}

/*
 * Sorts the screen into one of three layout models kept in the static screenModel: IPAD when
 * deviceIsIpad is set, HVSWGL2 when height divided by width exceeds 2, NOMARL otherwise. The
 * static constructor does this on first use of the type, and Device repeats it on request.
 */
using UnityEngine;

//检测玩家的手机设备
public class DeviceScreenModel : MonoBehaviour
{
    public static DeviceScreenModel Instance;
    //我们自己定义的分辨率适配
    public enum ScreenModel
    {
        NOMARL,
        HVSWGL2,
        IPAD,
    }
    //把该	分辨率适配列表			设置成静态变量
    public static ScreenModel screenModel;

    static bool deviceIsIpad;

    //static方法 再类中第一次加载该类时 调用ChcakIPad方法 检测我们的手机适配
    static DeviceScreenModel()
    {
        ChackIPAD();
        // The float casts avoid integer division: 1080x2340 gives about 2.17 and HVSWGL2, while
        // exactly 2.0, as with 1080x2160, stays NOMARL.
        int w = Screen.width;
        int h = Screen.height;
        //设置一个变量 得出屏幕的高 比与宽	
        float ratio = (float)h / (float)w;

        //如果手机是ipad平板 则用ipad的方式去适配黑边
        if (deviceIsIpad)
        {
            screenModel = ScreenModel.IPAD;
        }
        else if (ratio > 2.0f)
        {
            screenModel = ScreenModel.HVSWGL2;
        }
        else
        {
            screenModel = ScreenModel.NOMARL;
        }

    }
    private void Awake()
    {
    }
    //分辨率判断方法
    public static void ChackIPAD()
    {
    }

    public void Device()
    {
        ChackIPAD();
        int w = Screen.width;
        int h = Screen.height;
        float ratio = (float)h / (float)w;
        if (deviceIsIpad)
        {
            screenModel = ScreenModel.IPAD;
        }
        else if (ratio > 2.0f)
        {
            screenModel = ScreenModel.HVSWGL2;
        }
        else
        {
            screenModel = ScreenModel.NOMARL;
        }
    }
}

/*
 * Wraps static methods of an Android Java class in C# calls that return bool, covering network
 * connection, connection type, speed and permission checks. Each query method calls the Java
 * method with the same name starting in lowercase through CallStatic<bool> and returns that result
 * unchanged. The three permission helpers pass a fixed Android permission string to
 * SelfPermissionGrand. GetInstance creates one shared object on first use and returns it on every
 * later call.
 */
using UnityEngine;

public class AndroidNetCheck : MonoBehaviour  //安卓网络状态检测，单例模式
{
    static readonly string PERMISSION_ACCESS_NETWORK_STATE = "android.permission.ACCESS_NETWORK_STATE";
    static readonly string PERMISSION_ACCESS_WIFI_STATE = "android.permission.ACCESS_WIFI_STATE";
    static readonly string PERMISSION_INTERNET = "android.permission.INTERNET";

    static AndroidNetCheck Instance;


    // 创建一个和Java插件相匹配的类，通过实例化这个类，就可以用类名调用相应的方法了
    AndroidJavaClass javaClassCheckNetWork = new AndroidJavaClass("com.alvivik.app.android.internetconnect.Connectivity");

    public AndroidNetCheck()
    {
        if (Instance != null)
        {
            return;
        }
        AndroidJavaClass javaClassCheckNetWork = new AndroidJavaClass("com.alvivik.app.android.internetconnect.Connectivity");
    }

    /// <summary>
    /// The first call creates the instance and stores it in the static field; later calls return
    /// the stored instance without creating another.
    /// </summary>
    public static AndroidNetCheck  GetInstance()
    {
        if (Instance == null)
        {
            Instance = new AndroidNetCheck();
        }
        return Instance;
    }

    /*
     * 直接判断是否连接网络
     */

    public bool IsConnected()  //是否连接网络
    {
        return javaClassCheckNetWork.CallStatic<bool>("isConnected");
    }
    public bool IsConnectedWifi() //是否连接WIFI
    {
        return javaClassCheckNetWork.CallStatic<bool>("isConnectedWifi");
    }
    public bool IsConnectedMobile() //是否连接手机流量
    {
        return javaClassCheckNetWork.CallStatic<bool>("isConnectedMobile");
    }
    public bool IsAvailable()
    {
        return javaClassCheckNetWork.CallStatic<bool>("isAvailable");
    }
    public bool IsAvailableWifi()
    {
        return javaClassCheckNetWork.CallStatic<bool>("isAvailableWifi");
    }
    public bool IsAvailableMobile()
    {
        return javaClassCheckNetWork.CallStatic<bool>("isAvailableMobile");
    }
    public bool IsConnectedFast() //是否连接到快速网络
    {
        return javaClassCheckNetWork.CallStatic<bool>("isConnectedFast");
    }

    /// <summary>
    /// The permission name is passed as the only argument of the Java call.
    /// </summary>
    public bool SelfPermissionGrand(string permission)  //自行检测权限是否授予
    {
        return javaClassCheckNetWork.CallStatic<bool>("selfPermissionGrand", permission);
    }

    public bool SelfPermissionGrandInternet() //网络访问权限是否开启
    {
        return SelfPermissionGrand(PERMISSION_INTERNET);
    }
    public bool SelfPermissionGrandAccessWifiState() //WIFI信息权限是否开启
    {
        return SelfPermissionGrand(PERMISSION_ACCESS_WIFI_STATE);
    }
    public bool SelfPermissionGrandAccessNetworkState() //网络信息权限是否开启
    {
        return SelfPermissionGrand(PERMISSION_ACCESS_NETWORK_STATE);
    }
}

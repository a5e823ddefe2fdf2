/*
 * Opens Android system settings screens from Unity through the JNI bridge; each call reads
 * UnityPlayer's static currentActivity and starts an activity for an Intent. The generic helper
 * builds the Intent from a single action string, and the wifi, wireless, data roaming and general
 * settings methods just pass their action to it. The app details page instead builds a package Uri
 * from the app's own package name, disposes its Java objects through using blocks, and logs
 * failures rather than rethrowing them.
 */
using System;
using UnityEngine;

public class OpenAndroidSysSettings 
{
	private static readonly string UNITY_PLAYER_PACKAGE_PATH = "com.unity3d.player.UnityPlayer"; 
	private static readonly string ANDROID_INTENT_PACKAGE_PATH = "android.content.Intent";
	private static readonly string ANDROID_SETTINGS_ACTION = "android.settings.SETTINGS";
	private static readonly string ANDROID_WIFI_SETTINGS_ACTION = "android.settings.WIFI_SETTINGS";
	private static readonly string ANDROID_WIRELESS_SETTINGS_ACTION = "android.settings.WIRELESS_SETTINGS";
	private static readonly string ANDROID_DATA_ROAMING_SETTINGSS_ACTION = "android.settings.DATA_ROAMING_SETTINGS";
	private static readonly string ANDROID_APPLICATION_DETAILS_SETTINGSS_ACTION = "android.settings.APPLICATION_DETAILS_SETTINGS";
	private AndroidJavaClass unityPlayerClass = null;
	private AndroidJavaObject currentActivity = null;  
	private AndroidJavaObject intentObject = null;
	private static OpenAndroidSysSettings instance;
	public static OpenAndroidSysSettings Instance{

		get{
			// Created on first access; later calls return the same object.
			if (instance == null) {
				instance = new OpenAndroidSysSettings ();
			}
			return instance;
		}

	}
	public void OpenSettingByAction(string action)
	{
		// The Java objects are fetched anew on every call and stay in the fields afterwards;
		// unlike OpenAndroidApplicationSettings, exceptions here reach the caller.
		unityPlayerClass = new AndroidJavaClass(UNITY_PLAYER_PACKAGE_PATH);
		currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"); //获取当前Activity
		intentObject = new AndroidJavaObject(ANDROID_INTENT_PACKAGE_PATH, new object[]{action});            //实例化一个intent对象
		
		currentActivity.Call("startActivity", intentObject);
		
	}

	/// <summary>
	/// Opens the android application settings.
	/// </summary>
	public void OpenAndroidApplicationSettings()
	{
		try {
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass (UNITY_PLAYER_PACKAGE_PATH))
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
				string packageName = currentActivity.Call<string> ("getPackageName");
				using (AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri"))
				using (AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("fromParts", "package", packageName, null))
				using (AndroidJavaObject intentObject = new AndroidJavaObject(ANDROID_INTENT_PACKAGE_PATH, ANDROID_APPLICATION_DETAILS_SETTINGSS_ACTION, uriObject)) {
					intentObject.Call<AndroidJavaObject> ("addCategory", "android.intent.category.DEFAULT");
					// The flag value is parsed from a hexadecimal string into an int before being
					// passed to setFlags.
					intentObject.Call<AndroidJavaObject> ("setFlags", Convert.ToInt32 ("0x10000000", 16));
					currentActivity.Call ("startActivity", intentObject);
				}
			}
		} catch (Exception e) {
			// Any exception is logged and swallowed, so callers get no signal that the page did
			// not open.
			Debug.LogException (e);
		}
	}
	/// <summary>
	/// Opens the android device wifi settings.
	/// </summary>
	public void OpenAndroidDeviceWIFISettings()
	{
		OpenSettingByAction (ANDROID_WIFI_SETTINGS_ACTION);
	}
	
	/// <summary>
	/// Opens the android device WIRELESS settings.
	/// </summary>
	public void OpenAndroidDeviceWIRELESSSettings()
	{
		OpenSettingByAction (ANDROID_WIRELESS_SETTINGS_ACTION);
	}

	/// <summary>
	/// Opens the android device data roaming settings.
	/// </summary>
	public void OpenAndroidDeviceDATAROAMINGSettings()
	{
		OpenSettingByAction (ANDROID_DATA_ROAMING_SETTINGSS_ACTION);
	}

	/// <summary>
	/// Opens the android settings.
	/// </summary>
	public void OpenAndroidSettings()
	{
		OpenSettingByAction ( ANDROID_SETTINGS_ACTION);
	}
}

using UnityEngine;

/// <summary>
/// Both entry points forward to the Android launcher, with no platform check.
/// </summary>
public class OpenDeviceSetting
{
	/// <summary>
	/// Opens the settings.
	/// </summary>
	public static void OpenSettings()
	{

		OpenAndroidSysSettings.Instance.OpenAndroidSettings();
	}

	/// <summary>
	/// Opens the application settings.
	/// </summary>
	public static void OpenApplicationSettings()
	{
	
		OpenAndroidSysSettings.Instance.OpenAndroidApplicationSettings();
	}

}

using UnityEngine;

/// <summary>
/// OpenApplicationSettings has an empty body; calling it does nothing.
/// </summary>
public class OpenIosSettings
{
	/// <summary>
	/// Opens the application settings.
	/// </summary>
	public static void OpenApplicationSettings()
	{
	}
}

/*
 * Reads Firebase Remote Config values by key and returns the caller's default whenever
 * isFirebaseInitialized is false. Start calls InitializeFirebase, whose body is empty.
 */
using UnityEngine;


public class RemoteConfigSingleton : MonoBehaviourSingleton<RemoteConfigSingleton>
{
	protected bool isFirebaseInitialized;

	void Start() {
		InitializeFirebase();
	}

	void InitializeFirebase() {
	}

	public string getStringValue(string key, string defaultvalue) {
		string value = FirebaseRemoteConfig.GetValue(key).StringValue;
		// Strings also fall back to the default when the fetched value is null.
		return value ==null || !isFirebaseInitialized? defaultvalue : value;
	}

	public long getLongValue(string key, long defaultvalue) {
		long value = FirebaseRemoteConfig.GetValue(key).LongValue;
		// The value is fetched before the flag is checked, so GetValue runs even when the default
		// is returned.
		return !isFirebaseInitialized ? defaultvalue : value;
	}

	public double getDoubleValue(string key, double defaultvalue) {
		double value = FirebaseRemoteConfig.GetValue(key).DoubleValue;
		return !isFirebaseInitialized ? defaultvalue : value;
	}

	public bool getBooleanValue(string key, bool defaultvalue) {
		bool value = FirebaseRemoteConfig.GetValue(key).BooleanValue;
		return !isFirebaseInitialized ? defaultvalue : value;
	}
		

	protected void DebugLog(string s)
	{ 
		DebugUtils.DebugLog (s);
	}

	protected void Update () {
	}
}

// Stand-in for Firebase Remote Config (FirebaseRemoteConfig, ConfigValue): nothing is fetched, so a key answers the default it was given, else an empty value.
using System.Collections.Generic;
using System.Globalization;
using Firebase.RemoteConfig;

namespace Firebase.RemoteConfig
{
    public enum ValueSource { StaticValue, RemoteValue, DefaultValue }

    public struct ConfigValue
    {
        readonly string text;

        internal ConfigValue(string text, ValueSource source) { this.text = text; Source = source; }

        public ValueSource Source { get; private set; }
        public string StringValue => text ?? string.Empty;
        public long LongValue { get { long v; return long.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; } }
        public double DoubleValue { get { double v; return double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; } }
        public bool BooleanValue
        {
            get
            {
                switch (StringValue.ToLowerInvariant())
                {
                    case "1": case "true": case "t": case "yes": case "y": case "on": return true;
                    default: return false;
                }
            }
        }
    }
}

/// <summary>
/// The remote-config entry point. src (RemoteConfigSingleton.cs) names it with no using, so it is declared in
/// the global namespace here.
/// </summary>
public static class FirebaseRemoteConfig
{
    static Dictionary<string, string> defaults = new Dictionary<string, string>();

    static FirebaseRemoteConfig()
    {
        UnityEngine.Engine.OnReset += () => defaults = new Dictionary<string, string>();
    }

    public static void SetDefaults(IDictionary<string, object> defaults)
    {
        foreach (var pair in defaults)
            FirebaseRemoteConfig.defaults[pair.Key] = pair.Value == null ? null : System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
    }

    public static ConfigValue GetValue(string key)
    {
        string text;
        return key != null && defaults.TryGetValue(key, out text)
            ? new ConfigValue(text, ValueSource.DefaultValue)
            : new ConfigValue(string.Empty, ValueSource.StaticValue);
    }
}

// Stand-in for the game engine's social API types (UnityEngine.SocialPlatforms) and its web module namespace (UnityEngine.Networking).
using System;

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { Today, Week, AllTime }
    public interface IUserProfile { string userName { get; } string id { get; } }
    public interface ILocalUser : IUserProfile { bool authenticated { get; } }
    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
        DateTime date { get; }
        string formattedValue { get; }
        string userID { get; }
        int rank { get; }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>The web request module; src only imports its namespace.</summary>
    public class UnityWebRequest { }
}

// Stand-in for Easy Mobile's GameServices (EasyMobile): a local player signs in; leaderboard scores and achievements are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace EasyMobile
{
    public static class GameServices
    {
        /// <summary>The local player: signed out until Init signs it in (a frame later).</summary>
        sealed class LocalPlayer : ILocalUser
        {
            public bool authenticated { get; set; }
            public string id => authenticated ? "local_player" : string.Empty;
            public string userName => authenticated ? "Local Player" : string.Empty;
        }

        sealed class Score : IScore
        {
            public string leaderboardID { get; set; }
            public long value { get; set; }
            public DateTime date { get; set; }
            public string formattedValue => value.ToString();
            public string userID { get; set; }
            /// <summary>
            /// In this stub rank is always 1 and formattedValue is the plain number, unlike a real
            /// leaderboard entry.
            /// </summary>
            public int rank => 1;
        }

        static LocalPlayer player = new LocalPlayer();
        static bool signingIn;
        static Dictionary<string, long> scores = new Dictionary<string, long>();
        static HashSet<string> unlocked = new HashSet<string>();
        static HashSet<string> revealed = new HashSet<string>();
        static Dictionary<string, double> progress = new Dictionary<string, double>();

        public static event Action UserLoginSucceeded;
        /// <summary>
        /// Nothing in this stub raises UserLoginFailed, since Init always succeeds a frame later,
        /// while the real sign-in can fail.
        /// </summary>
        public static event Action UserLoginFailed;

        static GameServices()
        {
            Engine.OnReset += () =>
            {
                player = new LocalPlayer();
                signingIn = false;
                scores = new Dictionary<string, long>();
                unlocked = new HashSet<string>();
                revealed = new HashSet<string>();
                progress = new Dictionary<string, double>();
                UserLoginSucceeded = null;
                UserLoginFailed = null;
            };
        }

        // ---- sign-in ----
        public static ILocalUser LocalUser => player;

        public static bool IsInitialized() => player.authenticated;

        /// <summary>Signs the local player in on the next frame and raises UserLoginSucceeded.</summary>
        public static void Init()
        {
            if (player.authenticated || signingIn) return;
            signingIn = true;
            Debug.Log("[gameservices] signing in");
            Engine.After(0f, () =>
            {
                signingIn = false;
                player.authenticated = true;
                Debug.Log("[gameservices] signed in as " + player.id);
                UserLoginSucceeded?.Invoke();
            });
        }

        // ---- leaderboards ----
        public static void ShowLeaderboardUI() => Debug.Log("[gameservices] show leaderboards");

        /// <summary>
        /// The leaderboard and achievement UI calls only log here and open no native screen.
        /// </summary>
        public static void ShowLeaderboardUI(string leaderboardName) => Debug.Log("[gameservices] show leaderboard " + leaderboardName);

        public static void ShowLeaderboardUI(string leaderboardName, TimeScope timeScope) =>
            Debug.Log("[gameservices] show leaderboard " + leaderboardName + " (" + timeScope + ")");

        public static void ReportScore(long score, string leaderboardName, Action<bool> callback = null)
        {
            bool ok = IsInitialized();
            if (ok)
            {
                long best;
                if (!scores.TryGetValue(leaderboardName, out best) || score > best) scores[leaderboardName] = score;
                Debug.Log("[gameservices] score " + score + " -> " + leaderboardName);
            }
            if (callback != null) Engine.After(0f, () => callback(ok));
        }

        /// <summary>Answers the local player's best score on that leaderboard, or null if none was reported.</summary>
        public static void LoadLocalUserScore(string leaderboardName, Action<string, IScore> callback)
        {
            if (callback == null) return;
            IScore result = null;
            long best;
            if (IsInitialized() && scores.TryGetValue(leaderboardName, out best))
                result = new Score { leaderboardID = leaderboardName, value = best, date = DateTime.Now, userID = player.id };
            Engine.After(0f, () => callback(leaderboardName, result));
        }

        // ---- achievements ----
        public static void ShowAchievementsUI() => Debug.Log("[gameservices] show achievements");

        public static void RevealAchievement(string achievementName, Action<bool> callback = null)
        {
            bool ok = IsInitialized();
            if (ok) revealed.Add(achievementName);
            if (callback != null) Engine.After(0f, () => callback(ok));
        }

        public static void UnlockAchievement(string achievementName, Action<bool> callback = null)
        {
            bool ok = IsInitialized();
            if (ok && unlocked.Add(achievementName)) Debug.Log("[gameservices] achievement unlocked " + achievementName);
            if (callback != null) Engine.After(0f, () => callback(ok));
        }

        /// <summary>Progress is in percent; 100 or more unlocks the achievement.</summary>
        public static void ReportAchievementProgress(string achievementName, double progress, Action<bool> callback = null)
        {
            bool ok = IsInitialized();
            if (ok)
            {
                GameServices.progress[achievementName] = progress;
                if (progress >= 100 && unlocked.Add(achievementName)) Debug.Log("[gameservices] achievement unlocked " + achievementName);
            }
            if (callback != null) Engine.After(0f, () => callback(ok));
        }
    }
}

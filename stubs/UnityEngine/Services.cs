// Stand-in for the Unity engine's services: Analytics events and the Social (leaderboard and
// achievement) platform. Each call writes one line; sign-in always succeeds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
    }

    public enum AcquisitionType
    {
        Soft,
    }

    /// <summary>
    /// Unlike Unity, which sends events to the Analytics service and can report failures, every
    /// event here is only logged and always returns Ok. The ad network and placement, and the item
    /// type, level and transaction of ItemSpent, are ignored.
    /// </summary>
    public static class AnalyticsEvent
    {
        public static AnalyticsResult LevelStart(int levelIndex, IDictionary<string, object> eventData = null)
        {
            return Send("LevelStart", levelIndex.ToString(), eventData);
        }

        public static AnalyticsResult LevelComplete(int levelIndex, IDictionary<string, object> eventData = null)
        {
            return Send("LevelComplete", levelIndex.ToString(), eventData);
        }

        public static AnalyticsResult LevelFail(int levelIndex, IDictionary<string, object> eventData = null)
        {
            return Send("LevelFail", levelIndex.ToString(), eventData);
        }

        public static AnalyticsResult AdOffer(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            return Send("AdOffer", Ad(rewarded), eventData);
        }

        public static AnalyticsResult AdStart(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            return Send("AdStart", Ad(rewarded), eventData);
        }

        public static AnalyticsResult AdComplete(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            return Send("AdComplete", Ad(rewarded), eventData);
        }

        public static AnalyticsResult AdSkip(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            return Send("AdSkip", Ad(rewarded), eventData);
        }

        public static AnalyticsResult ItemSpent(AcquisitionType currencyType, string transactionContext, float amount, string itemId,
            string itemType = null, string level = null, string transactionId = null, IDictionary<string, object> eventData = null)
        {
            string head = currencyType + " " + transactionContext + " " + Text(amount) + " " + itemId;
            return Send("ItemSpent", head, eventData);
        }

        static string Ad(bool rewarded)
        {
            return rewarded ? "rewarded" : "not rewarded";
        }

        static string Text(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        static AnalyticsResult Send(string eventName, string head, IDictionary<string, object> eventData)
        {
            string line = "[analytics] " + eventName + " " + head;
            if (eventData != null && eventData.Count > 0)
            {
                line += " " + string.Join(", ", eventData.Select(kv => kv.Key + "=" + Text(kv.Value)));
            }
            Debug.Log(line);
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName { get { return authenticated ? "Player" : ""; } }

            /// <summary>
            /// Sign-in always succeeds here under a fixed name; Unity asks the platform's social
            /// service, which can fail.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("[social] signed in as " + userName);
                if (callback != null)
                {
                    callback(true);
                }
            }
        }

        static readonly LocalUser user = new LocalUser();
        static readonly SortedDictionary<string, long> scores = new SortedDictionary<string, long>();
        static readonly SortedDictionary<string, double> achievements = new SortedDictionary<string, double>();

        static Social()
        {
            Engine.OnReset += () =>
            {
                user.authenticated = false;
                scores.Clear();
                achievements.Clear();
            };
        }

        public static ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>Keeps the best score of each board.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!scores.TryGetValue(board, out best) || score > best)
            {
                scores[board] = score;
            }
            Debug.Log("[social] score " + score + " reported to " + board);
            if (callback != null)
            {
                callback(true);
            }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            Debug.Log("[social] achievement " + achievementID + " at " + progress.ToString(CultureInfo.InvariantCulture) + "%");
            if (callback != null)
            {
                callback(true);
            }
        }

        /// <summary>
        /// The boards are written to the log in name order instead of opening Unity's platform
        /// leaderboard screen.
        /// </summary>
        public static void ShowLeaderboardUI()
        {
            if (scores.Count == 0)
            {
                Debug.Log("[social] leaderboard: no scores");
            }
            foreach (var kv in scores)
            {
                Debug.Log("[social] leaderboard " + kv.Key + ": " + kv.Value);
            }
        }

        public static void ShowAchievementsUI()
        {
            if (achievements.Count == 0)
            {
                Debug.Log("[social] achievements: none");
            }
            foreach (var kv in achievements)
            {
                Debug.Log("[social] achievement " + kv.Key + ": " + kv.Value.ToString(CultureInfo.InvariantCulture) + "%");
            }
        }
    }
}

// Stand-in for the Google Play Games plugin and Unity's Social API (UnityEngine.Social,
// UnityEngine.SocialPlatforms): a sign-in stand-in with no network. There is no account unless
// the host sets PlayGamesPlatform.SignedInAccount; signed in, each request is recorded in
// PlayGamesPlatform.Requests, printed, and its callback answered.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    // Hands each call to the active platform.
    public static class Social
    {
        private static ISocialPlatform active;

        // Until a platform is activated, one where nothing can sign in.
        public static ISocialPlatform Active
        {
            get
            {
                if (active == null)
                    active = new NoSocialPlatform();
                return active;
            }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        private sealed class NoSocialPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public bool authenticated { get { return false; } }

            public void Authenticate(Action<bool> callback)
            {
                Refuse("Authenticate", callback);
            }

            public void ReportScore(long score, string board, Action<bool> callback)
            {
                Refuse("ReportScore", callback);
            }

            public void ReportProgress(string achievementID, double progress, Action<bool> callback)
            {
                Refuse("ReportProgress", callback);
            }

            public void ShowAchievementsUI()
            {
                Refuse("ShowAchievementsUI", null);
            }

            public void ShowLeaderboardUI()
            {
                Refuse("ShowLeaderboardUI", null);
            }

            private static void Refuse(string request, Action<bool> callback)
            {
                Debug.Log("[Social] " + request + ": no social platform is active");
                if (callback != null)
                    callback(false);
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        // Host API: the device's Play Games account; null or "" means none, so sign-in fails.
        public static string SignedInAccount { get; set; }

        // Host API: every request made while signed in, as printed.
        public static readonly List<string> Requests = new List<string>();

        // When true, activation is printed as well.
        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        private readonly PlayGamesLocalUser user;

        private PlayGamesPlatform()
        {
            user = new PlayGamesLocalUser();
        }

        // Makes Play Games the platform behind UnityEngine.Social.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            if (DebugLogEnabled)
                Debug.Log("[PlayGames] Activated as the Social platform");
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Request("ReportScore " + score + " to leaderboard " + board, callback);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Request("ReportProgress " + achievementID + " to " + progress + "%", callback);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            Request("IncrementAchievement " + achievementID + " by " + steps, callback);
        }

        public void ShowAchievementsUI()
        {
            Request("ShowAchievementsUI", null);
        }

        public void ShowLeaderboardUI()
        {
            Request("ShowLeaderboardUI (all leaderboards)", null);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Request("ShowLeaderboardUI " + leaderboardId, null);
        }

        public void SignOut()
        {
            if (Request("SignOut " + user.Account, null))
                user.Account = null;
        }

        // Records, prints and answers true when signed in; otherwise refuses and answers false.
        private bool Request(string request, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                Debug.Log("[PlayGames] " + request + " refused: not signed in");
                if (callback != null)
                    callback(false);
                return false;
            }
            Requests.Add(request);
            Debug.Log("[PlayGames] " + request + " (as " + user.Account + ")");
            // The callback runs before the request returns. The real plugin answers later, once
            // its request has completed.
            if (callback != null)
                callback(true);
            return true;
        }

        private sealed class PlayGamesLocalUser : ILocalUser
        {
            // The account signed in with; it stops counting once the host changes SignedInAccount.
            public string Account;

            public bool authenticated
            {
                get { return !string.IsNullOrEmpty(Account) && Account == SignedInAccount; }
            }

            // Answers at once: true with the host's account, false without one.
            public void Authenticate(Action<bool> callback)
            {
                if (string.IsNullOrEmpty(SignedInAccount))
                {
                    Account = null;
                    Debug.Log("[PlayGames] Authenticate failed: no account on this device");
                    if (callback != null)
                        callback(false);
                    return;
                }
                Account = SignedInAccount;
                Requests.Add("Authenticate " + Account);
                Debug.Log("[PlayGames] Authenticate: signed in as " + Account);
                if (callback != null)
                    callback(true);
            }
        }
    }
}

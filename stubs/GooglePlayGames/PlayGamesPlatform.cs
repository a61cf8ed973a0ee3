// Stand-in for Google Play Games for Unity (GooglePlayGames.PlayGamesPlatform): Activate makes it
// the engine's Social.Active; the local user signs in on a later frame when there is a network
// (this machine's user name and device id are the account); reported scores are kept, each board's
// best, while signed in; ShowLeaderboardUI prints the board instead of drawing it.
using System;
using System.Collections.Generic;
using StandIns;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        readonly PlayGamesLocalUser user;
        /// <summary>
        /// Kept only in this instance's memory, while Play Games keeps scores on its servers; Reset
        /// drops them along with the instance.
        /// </summary>
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        PlayGamesPlatform()
        {
            user = new PlayGamesLocalUser(this);
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        /// <summary>Makes Play Games the platform behind Social.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Log("activated");
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        internal void Authenticate(Action<bool> callback)
        {
            Log("signing in");
            SdkCallbacks.Later(() =>
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    user.SignIn(Environment.UserName, SystemInfo.deviceUniqueIdentifier);
                }
                Log(user.authenticated ? "signed in as " + user.userName : "sign-in failed: no network");
                if (callback != null)
                {
                    callback(user.authenticated);
                }
            });
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool accepted = user.authenticated && !string.IsNullOrEmpty(board);
            if (accepted)
            {
                long best;
                if (!scores.TryGetValue(board, out best) || score > best)
                {
                    scores[board] = score;
                }
            }
            Log("score " + score + " for " + board + (accepted ? " reported" : " not reported (not signed in)"));
            if (callback != null)
            {
                SdkCallbacks.Later(() => callback(accepted));
            }
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            if (!user.authenticated)
            {
                Log("leaderboard " + leaderboardId + " not shown: not signed in");
                return;
            }
            long best;
            // Lists only the local player's best, as row 1, where the Play Games leaderboard also
            // ranks other players.
            Debug.Log("Play Games leaderboard " + leaderboardId + ":" +
                (scores.TryGetValue(leaderboardId ?? string.Empty, out best)
                    ? "\n  1. " + user.userName + "  " + best
                    : " no scores"));
        }

        public void SignOut()
        {
            if (user.authenticated)
            {
                Log("signed out " + user.userName);
            }
            user.SignOut();
        }

        static void Log(string message)
        {
            if (DebugLogEnabled)
            {
                Debug.Log("Play Games: " + message);
            }
        }

        internal static void Reset()
        {
            instance = null;
            DebugLogEnabled = false;
        }
    }

    internal class PlayGamesLocalUser : ILocalUser
    {
        readonly PlayGamesPlatform platform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform)
        {
            this.platform = platform;
        }

        public string userName { get; private set; }
        public string id { get; private set; }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            platform.Authenticate(callback);
        }

        internal void SignIn(string name, string playerId)
        {
            userName = name;
            id = playerId;
            authenticated = true;
        }

        internal void SignOut()
        {
            authenticated = false;
            userName = null;
            id = null;
        }
    }
}

// Stand-in for the Unity engine: Social and UnityEngine.SocialPlatforms. Until a platform is made
// active (Social.Active), the engine's own local platform answers: its user signs in at once and
// reported scores are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get => active ?? (active = new Local());
            set => active = value;
        }

        public static ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);

        internal static void ResetActive()
        {
            active = null;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }

    public class Local : ISocialPlatform
    {
        readonly LocalUser user = new LocalUser();

        internal readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public ILocalUser localUser => user;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                callback?.Invoke(false);
                return;
            }
            if (!scores.TryGetValue(board ?? "", out long best) || score > best) scores[board ?? ""] = score;
            callback?.Invoke(true);
        }

        class LocalUser : ILocalUser
        {
            public string userName => "Lerpz";
            public string id => "1000";
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }
        }
    }
}

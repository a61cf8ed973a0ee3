// Stand-in for Firebase Analytics (Firebase.Analytics.FirebaseAnalytics): logs each event it is
// given and keeps the names. Like Firebase, it drops a name that is not 1-40 letters, digits or
// underscores starting with a letter, and says so.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        static readonly List<string> logged = new List<string>();

        /// <summary>Stand-in only: the names of the events logged so far, oldest first.</summary>
        public static IReadOnlyList<string> LoggedEvents
        {
            get { lock (logged) { return logged.ToArray(); } }
        }

        public static void LogEvent(string name)
        {
            if (!IsValidName(name))
            {
                Debug.LogWarning("Firebase Analytics: event name '" + name + "' is not valid, event dropped");
                return;
            }
            lock (logged)
            {
                logged.Add(name);
            }
            Debug.Log("Firebase Analytics: event " + name);
        }

        static bool IsValidName(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Length > 40 || !char.IsLetter(name[0]))
            {
                return false;
            }
            foreach (char c in name)
            {
                if (!(c == '_' || (c < 128 && char.IsLetterOrDigit(c))))
                {
                    return false;
                }
            }
            return true;
        }

        internal static void Reset()
        {
            lock (logged)
            {
                logged.Clear();
            }
        }
    }
}

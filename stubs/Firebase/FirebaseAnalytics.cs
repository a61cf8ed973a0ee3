// Stand-in for Firebase Analytics (Firebase.Analytics.FirebaseAnalytics): logs each event it is
// given. Like Firebase, it drops a name that is not 1-40 letters, digits or
// underscores starting with a letter, and says so.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            if (!IsValidName(name))
            {
                Debug.LogWarning("Firebase Analytics: event name '" + name + "' is not valid, event dropped");
                return;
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
    }
}

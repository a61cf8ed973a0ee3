/*
 * Forwards an event name to Firebase Analytics as a parameterless event, reachable through the
 * shared singleton instance.
 */
using UnityEngine;
using Firebase.Analytics;
namespace TeltaNex
{
    public class FirebaseAnalyticsHandler : Singleton<FirebaseAnalyticsHandler>
    {

        public void AddAnalyticsEvent(string event_id)
        {
            FirebaseAnalytics.LogEvent(event_id);
        }
    }

}

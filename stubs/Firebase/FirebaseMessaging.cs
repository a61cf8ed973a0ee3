// Stand-in for Firebase Cloud Messaging (Firebase.Messaging.FirebaseMessaging): subscribing to a
// topic logs it and keeps it; no message ever arrives here.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        static readonly SortedSet<string> topics = new SortedSet<string>();

        /// <summary>Stand-in only: the topics subscribed to so far.</summary>
        public static IReadOnlyList<string> Topics
        {
            get { lock (topics) { return topics.ToArray(); } }
        }

        public static Task SubscribeAsync(string topic)
        {
            lock (topics)
            {
                topics.Add(topic);
            }
            Debug.Log("Firebase Messaging: subscribed to topic " + topic);
            return Task.CompletedTask;
        }

        internal static void Reset()
        {
            lock (topics)
            {
                topics.Clear();
            }
        }
    }
}

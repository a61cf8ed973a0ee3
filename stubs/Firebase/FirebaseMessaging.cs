// Stand-in for Firebase Cloud Messaging (Firebase.Messaging.FirebaseMessaging): subscribing to a
// topic logs it; no message ever arrives here.
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        public static Task SubscribeAsync(string topic)
        {
            Debug.Log("Firebase Messaging: subscribed to topic " + topic);
            return Task.CompletedTask;
        }
    }
}

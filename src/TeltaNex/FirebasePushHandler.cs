/*
 * Subscribes the device to Firebase Cloud Messaging topics. Every device joins "Global". Android
 * devices also join "Android" and iPhone devices also join "IOS". Any other platform joins only
 * "Global".
 */
using UnityEngine;
using Firebase.Messaging;

namespace TeltaNex
{
    public class FirebasePushHandler : Singleton<FirebasePushHandler>
    {

        public void InitializePush()
        {
            Debug.Log("Push Initialized");
            // The topic names are matched literally, so renaming one here changes which
            // server-side topic the device receives.
            FirebaseMessaging.SubscribeAsync("Global");
            if (Application.platform == RuntimePlatform.Android)
            {
                FirebaseMessaging.SubscribeAsync("Android");
            }
            else if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                FirebaseMessaging.SubscribeAsync("IOS");
            }
        }
    }
}

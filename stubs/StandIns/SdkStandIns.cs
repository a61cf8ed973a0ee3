// Stand-in plumbing (not itself outside code): puts the SDK stand-ins back to how a fresh launch
// finds them, for a host that starts several games in one process (the example's Game.Start).
namespace StandIns
{
    public static class SdkStandIns
    {
        /// <summary>
        /// Forgets the SDKs' in-memory state: Facebook init and session (the session file under
        /// persistentDataPath stays), ironSource agent and event handlers, Play Games sign-in and
        /// scores, the store's owned products, remote config values and notifications. The purchase switch (StandardPurchasingModule.PayForTests) is
        /// left as the test set it.
        /// </summary>
        public static void ResetAll()
        {
            Facebook.Unity.FB.Reset();
            IronSource.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
            UnityEngine.Purchasing.Store.owned.Clear();
            Firebase.RemoteConfig.FirebaseRemoteConfig.Reset();
            RGPlugins.PluginsManager.SetVariables(new System.Collections.Generic.Dictionary<string, string>());
            RGPlugins.RGPluginsManager.initialized = false;
            RGPlugins.RGAdMediationManager.initialized = false;
            LocalNotification.Reset();
        }
    }
}

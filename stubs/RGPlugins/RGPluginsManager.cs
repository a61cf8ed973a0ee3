// Stand-in for the RG plugins core (RGPlugins.RGPluginsManager, RGAdMediationManager,
// RGPluginsLogs): initialising records that it ran and logs it; the logs go to Debug.Log.
using UnityEngine;

namespace RGPlugins
{
    public static class RGPluginsManager
    {
        internal static bool initialized;

        public static void Initialize()
        {
            initialized = true;
            RGPluginsLogs.Log("Plugins manager initialized");
        }
    }

    public static class RGAdMediationManager
    {
        internal static bool initialized;

        public static void Initialize()
        {
            if (!RGPluginsManager.initialized)
            {
                RGPluginsLogs.Log("Ad mediation initialized before the plugins manager");
            }
            initialized = true;
            RGPluginsLogs.Log("Ad mediation initialized");
        }
    }

    public static class RGPluginsLogs
    {
        public static void Log(string message)
        {
            Debug.Log("RGPlugins: " + message);
        }
    }
}

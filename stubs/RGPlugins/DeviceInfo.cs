// Stand-in for the RG device-info plugin (RGPlugins.Utilities DeviceInfoAndroid, DeviceInfoManager):
// the device id is this machine's id as the engine reports it (SystemInfo.deviceUniqueIdentifier),
// or the machine name when the engine has none.
using System;
using UnityEngine;

namespace RGPlugins.Utilities
{
    public static class DeviceInfoAndroid
    {
        internal static string deviceId;

        /// <summary>Reads the device's id once; DeviceInfoManager answers from it.</summary>
        public static void Initialize()
        {
            if (deviceId == null)
            {
                string id = SystemInfo.deviceUniqueIdentifier;
                deviceId = string.IsNullOrEmpty(id) ? Environment.MachineName : id;
            }
        }
    }

    public static class DeviceInfoManager
    {
        public static string GetDeviceUniqueIdentifier()
        {
            DeviceInfoAndroid.Initialize();
            return DeviceInfoAndroid.deviceId;
        }
    }
}

// Stand-in for UnityEngine.SystemInfo: describes this machine; the device id comes from a setting.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public const string DeviceIdVariable = "GAME_DEVICE_ID";

        public static string deviceModel { get { return "Desktop stand-in"; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }

        // GAME_DEVICE_ID when set, otherwise a fixed id, so every run is the same device.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = Environment.GetEnvironmentVariable(DeviceIdVariable);
                return string.IsNullOrEmpty(id) ? "standin-device-0001" : id;
            }
        }
    }
}

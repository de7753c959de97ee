/*
 * Reports whether the device has more than 1024 MB of system memory.
 */
using UnityEngine;

namespace Renrevel
{
    public static class DeviceProfile
    {
        public static bool DeviceHasEnoughMemory { get { return SystemInfo.systemMemorySize > 1024; } }
    }
}

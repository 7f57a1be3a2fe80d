using System.Collections.Generic;
using UnityEngine;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    /// <summary>
    /// Keeps the objects that the console flags, with their worst log type, for the scene view to
    /// draw.
    /// </summary>
    public static class GizmosHelper
    {
        public static Dictionary<Object, LogType> GizmosTypes { get; private set; } = new Dictionary<Object, LogType>();

        public static void UpdateGizmosType(Dictionary<Object, LogType> objectLogs)
        {
            GizmosTypes = objectLogs;
        }
    }
}

using System;

namespace ALVERIX.VketCloudSDK.Core
{
    /// <summary>
    /// Events that one part of the SDK raises for the others.
    /// </summary>
    public static class EventBridge
    {
        public static event Action BeforeCleanReleaseFolder;

        public static void InvokeBeforeCleanReleaseFolder()
        {
            BeforeCleanReleaseFolder?.Invoke();
        }
    }
}

namespace ALVERIX.VketCloudSDK.DebugLog
{
    /// <summary>
    /// Limits that the scene checks compare against.
    /// </summary>
    public static class DebugLogSetting
    {
        /// <summary>
        /// Longest video clip, in seconds.
        /// </summary>
        public const double MAX_VEDIO_LENGTH_VALUE = 300;

        /// <summary>
        /// Largest video file, in MB.
        /// </summary>
        public const long MAX_VEDIO_SIZE_VALUE = 100;

        /// <summary>
        /// Largest total of the scene's texture files, in MB.
        /// </summary>
        public const double MAX_TEXTURE_SIZE_MEMORY_VALUE = 100;
    }
}

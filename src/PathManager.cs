using UnityEngine;

namespace ALVERIX.VketCloudSDK.Pipeline
{
    /// <summary>
    /// Paths of the build's output.
    /// </summary>
    public static class PathManager
    {
        /// <summary>
        /// The release folder at the project root.
        /// </summary>
        public static string GetReleaseFolderPath
        {
            get { return Application.dataPath.Substring(0, Application.dataPath.Length - "/Assets".Length) + "/release/"; }
        }
    }
}

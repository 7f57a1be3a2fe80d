using UnityEngine;

namespace ALVERIX.VketCloudSDK.Pipeline
{
    /// <summary>
    /// Where the SDK keeps the web project that the build copies into the release folder.
    /// </summary>
    public static class ProjectPathConfig
    {
        public static string GetProjectFolderPath()
        {
            return Application.dataPath.Substring(0, Application.dataPath.Length - "/Assets".Length) + "/Packages/com.alverix.vketcloudsdk/PackageResources/project";
        }
    }
}

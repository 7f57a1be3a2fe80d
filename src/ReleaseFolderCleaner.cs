using System.IO;

namespace ALVERIX.VketCloudSDK.Pipeline
{
    /// <summary>
    /// Removes the build's output so that the next build starts clean.
    /// </summary>
    public static class ReleaseFolderCleaner
    {
        public static void Clean()
        {
            if (Directory.Exists(PathManager.GetReleaseFolderPath))
            {
                Directory.Delete(PathManager.GetReleaseFolderPath, true);
            }
        }
    }
}

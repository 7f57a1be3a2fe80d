/*
 * Reports one Error when the Release folder has fallen out of step with the project folder. For
 * every file and directory under the project folder, it builds the matching path under the Release
 * folder and marks corruption if neither a file nor a directory exists there. The scan runs only
 * when the Release folder exists, so a missing Release folder yields no entry. The entry carries
 * an ErrorDialogContext whose action raises the before-clean event and then cleans the Release
 * folder.
 */
using System.Collections.Generic;
using System.IO;
using ALVERIX.VketCloudSDK.Core;
using ALVERIX.VketCloudSDK.Pipeline;
using UnityEngine;
namespace ALVERIX.VketCloudSDK.DebugLog
{
    [SceneCheck]
    public class ReleaseFolderCorruptionDebugLog : IKnownError
    {
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data)
        {
            var logs = new List<LogEntry>();

            string releaseFolderPath = PathManager.GetReleaseFolderPath;
            string assetFolderPath = ProjectPathConfig.GetProjectFolderPath();

            // Releaseフォルダのいずれかのパスに対応するProjectフォルダのパスが存在しない
            // フォルダ/FBXを編集→書き出しした時などに起こるフォルダ内ファイルの不整合をチェック
            // No path is present in the Project folder corresponding to any of the Release folder paths
            // Check for inconsistencies in the files in the folder when you edit/export a folder/FBX
            bool isReleaseFolderCorrupted = false;
            if (Directory.Exists(releaseFolderPath))
            {
                foreach (var assetPath in Directory.EnumerateFileSystemEntries(assetFolderPath, "*",
                             SearchOption.AllDirectories))
                {
                    // The mapping is a plain string Replace, so projectRoot/A/b.fbx becomes
                    // releaseRoot/A/b.fbx. Every occurrence of the project path inside the string
                    // is replaced.
                    string corresponding_release_path = assetPath.Replace(assetFolderPath, releaseFolderPath);
                    if (!File.Exists(corresponding_release_path) && !Directory.Exists(corresponding_release_path))
                    {
                        // Scanning continues after a mismatch, but only a single entry results,
                        // however many paths are missing.
                        isReleaseFolderCorrupted = true;
                    }
                }
            }

            if (isReleaseFolderCorrupted)
            {
                string title = TranslationDatabase.GetTranslation("DebugLogSystem_ReleaseFolderCorruption");
                string hint = TranslationDatabase.GetTranslation("DebugLogSystem_ReleaseFolderCorruptionMessage");
                string errorDialogTitle = TranslationDatabase.GetTranslation("Dialog_ReleaseFolderCorruption");
                string errorDialogMessage = TranslationDatabase.GetTranslation("Dialog_ReleaseFolderCorruption_Detail");
                ErrorDialogContext errorDialogContext = new(errorDialogTitle,errorDialogMessage , () =>
                {
                    // The event is raised before Clean, so its listeners run while the Release
                    // folder still holds its contents.
                    EventBridge.InvokeBeforeCleanReleaseFolder();
                    ReleaseFolderCleaner.Clean();
                });
                logs.Add(new LogEntry(
                    UnityEngine.LogType.Error,
                    LogGroup.EssentialObjects,
                    title,
                    hint,
                    System.DateTime.Now,
                    errorDialogContext
                ));
            }
            

            return logs;
        }
    }
}

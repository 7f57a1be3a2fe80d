using System;
using System.Collections.Generic;
using System.Linq;
using ALVERIX.VketCloudSDK.Core;
using UnityEngine;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    /// <summary>
    /// Unlike the other checks this one throws, so LogManager's catch logs the exception and the
    /// entry built here is never returned.
    /// </summary>
    [SceneCheck]
    public class VersionDebugLog : IKnownError
    {
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data)
        {
            var unknownLogs = new List<LogEntry>();

            // Check if the Unity version contains any of the allowed versions
            var versions = new List<string> { "2019", "2022", "6000" };
            // A substring test: "2022.3.10f1" passes on "2022", and any version string containing
            // one of these digits anywhere also passes.
            if (!versions.Any(version => Application.unityVersion.Contains(version)))
            {
                // Log an error message if the current version is not supported
                unknownLogs.Add(
                    new LogEntry(LogType.Error, LogGroup.UnityOption,
                        TranslationDatabase.GetTranslation("DebugConsole_UnityOption_VersionMessage"),
                        TranslationDatabase.GetTranslation("DebugConsole_UnityOption_VersionHint") + "\n" +
                        TranslationDatabase.GetTranslation("DebugConsole_CurrentSetting") + ": " +
                        Application.unityVersion,
                        DateTime.Now,
                        "https://unity.com/ja/releases/editor/archive#download-archive-2019"
                    )
                );

                // Throw an exception describing the unsupported version
                throw new InvalidOperationException(TranslationDatabase.GetTranslation("DebugConsole_UnityOption_VersionHint") + "\n" + TranslationDatabase.GetTranslation("DebugConsole_CurrentSetting") + ": " + Application.unityVersion);
            }

            // Return the list of generated log errors
            return unknownLogs.ToArray();
        }
    }
}

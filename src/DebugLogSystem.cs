using UnityEditor;
using UnityEditor.SceneManagement;
using UnityEngine;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    /// <summary>
    /// The debug console's start: creates the one LogManager when the editor loads and joins it to
    /// the editor's events.
    /// </summary>
    [InitializeOnLoad]
    public static class DebugLogSystem
    {
        public static readonly LogManager LogManager;

        static DebugLogSystem()
        {
            LogManager = new LogManager();
            Application.logMessageReceived += LogManager.UnknownLogMessageReceived;
            Application.logMessageReceived += LogManager.RemoveDuplicateLogs;
            Application.logMessageReceived += LogManager.RemoveSimilarLogs;
            EditorApplication.update += LogManager.OnEditorUpdate;
            EditorSceneManager.sceneOpened += LogManager.ClearLogs;
        }

        /// <summary>
        /// Runs every scene check again; console messages already captured stay.
        /// </summary>
        [MenuItem("Debug Console/Check For Errors")]
        public static void CheckForErrors()
        {
            LogManager.ClearKnownLogs();
            LogManager.KnownLogsMessageReceived();
        }
    }
}

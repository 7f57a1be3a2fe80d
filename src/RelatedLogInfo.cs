using ALVERIX.VketCloudSDK.Core;
using UnityEngine;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    /// <summary>
    /// Class RelatedLogInfo
    /// Represents a pair of text and a related LogEntry.
    /// </summary>
    public class RelatedLogInfo
    {
        // Text to be searched for within the log message.
        public string Text { get; set; }
        // An instance of LogEntry representing the related log entry.
        public LogEntry RelatedLog { get; set; }

        // Define RelatedLogInfo instances for different text-LogEntry combinations
        public static RelatedLogInfo WorldSetting = new RelatedLogInfo
        {
            Text = "System.NullReferenceException: Object reference not set to an instance of an object\r\n  at ALVERIX.VketCloudSDK.Menu.BuildAndRun+<ComposeProject>",
            RelatedLog = new LogEntry(LogType.Error, LogGroup.EssentialObjects, TranslationDatabase.GetTranslation("DebugLogSystem_RelatedLog_NoVketCloudSetting"), TranslationDatabase.GetTranslation("DebugLogSystem_RelatedLog_NoVketCloudSetting_Recommendation"), System.DateTime.Now),
        };
    };
}

using System.Collections.Generic;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    public interface IKnownError
    {
        /// <summary>
        /// Implementations return a sequence of log entries built from the given debug log data.
        /// </summary>
        IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data);
    }
}

using System;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    /// <summary>
    /// The text of an entry's dialog and the action that its button runs.
    /// </summary>
    public class ErrorDialogContext
    {
        public ErrorDialogContext(string title, string message, Action action)
        {
            Title = title;
            Message = message;
            Action = action;
        }

        public string Title { get; }

        public string Message { get; }

        public Action Action { get; }
    }
}

using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    /// <summary>
    /// Represents an entry in the log system, containing details about the log type, group, message, and additional context.
    /// </summary>
    [Serializable]
    public class LogEntry
    {
        /// <summary>
        /// Gets or sets the type of the log entry (e.g., Error, Warning, or Info).
        /// </summary>
        public LogType LogType { get; set; }

        /// <summary>
        /// Gets or sets the group to which the log entry belongs, used for categorization.
        /// </summary>
        public LogGroup LogGroup { get; set; }

        /// <summary>
        /// Gets or sets the primary message of the log entry, describing the issue or event.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets an optional hint providing additional context or a suggested solution to the issue described in the log message.
        /// </summary>
        [JsonIgnore]
        public string Hint { get; set; }

        /// <summary>
        /// Gets or sets the stack trace associated with the log entry, providing detailed information about the location and cause of the issue.
        /// </summary>
        public string StackTrace { get; set; }

        /// <summary>
        /// Gets or sets the timestamp indicating when the log entry was created.
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the Unity object associated with the log entry, typically the object that caused or is related to the issue.
        /// </summary>
        [JsonIgnore]
        public UnityEngine.Object ErrorObject { get; set; }

        /// <summary>
        /// Gets or sets a secondary Unity object related to the log entry, providing additional context or linking to another related object.
        /// </summary>
        [JsonIgnore]
        public UnityEngine.Object ErrorObject2 { get; set; }

        /// <summary>
        /// Gets or sets a list of multiple Unity objects related to the log entry, allowing for more comprehensive tracking of related objects.
        /// </summary>
        [JsonIgnore]
        public List<UnityEngine.Object> ErrorObjects { get; set; }

        /// <summary>
        /// Gets or sets a hyperlink associated with the log entry, which may direct the user to documentation, additional resources, or related actions.
        /// </summary>
        [JsonIgnore]
        public string Hyperlink { get; set; }

        /// <summary>
        /// Gets or sets a related log entry, linking this log to another simillar log.
        /// </summary>
        [JsonIgnore]
        public LogEntry RelatedLog { get; set; }

        /// <summary>
        /// Gets the dialog context associated with the log entry, providing additional information or actions for display in the Debug_Console_Dialog_Window.
        /// </summary>
        [JsonIgnore]
        public ErrorDialogContext DialogContext { get; }


        #region public LogEntry

        /// <summary>
        /// Initializes a new instance of the <see cref="LogEntry"/> class with the specified parameters.
        /// This constructor is used when the log entry contains a message, stack trace, and optionally a dialog context.
        /// </summary>
        /// <param name="logType">The type of the log entry (e.g., Error, Warning, Info).</param>
        /// <param name="logGroup">The group the log entry belongs to for categorization.</param>
        /// <param name="message">The main log message, providing details about the issue or event.</param>
        /// <param name="stackTrace">The stack trace associated with the log entry, providing detailed location and cause information.</param>
        /// <param name="timestamp">The timestamp representing when the log entry was created.</param>
        /// <param name="dialogContext">Optional: Additional context or actions to be displayed in a dialog.</param>
        public LogEntry(LogType logType, LogGroup logGroup, string message, string stackTrace, DateTime timestamp, ErrorDialogContext dialogContext = null)
        {
            LogType = logType;
            LogGroup = logGroup;
            Message = message;
            StackTrace = stackTrace;
            Timestamp = timestamp;
            DialogContext = dialogContext;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogEntry"/> class with the specified parameters.
        /// This constructor is used when the log entry contains a message, hint, Unity object, and optionally a dialog context.
        /// </summary>
        /// <param name="logType">The type of the log entry (e.g., Error, Warning, Info).</param>
        /// <param name="logGroup">The group the log entry belongs to for categorization.</param>
        /// <param name="message">The main log message, providing details about the issue or event.</param>
        /// <param name="hint">Additional context or a suggested solution for the issue.</param>
        /// <param name="timestamp">The timestamp representing when the log entry was created.</param>
        /// <param name="errorObject">The Unity object that caused the issue or is related to the log entry.</param>
        /// <param name="dialogContext">Optional: Additional context or actions to be displayed in a dialog.</param>
        public LogEntry(LogType logType, LogGroup logGroup, string message, string hint, DateTime timestamp, UnityEngine.Object errorObject, ErrorDialogContext dialogContext = null)
        {
            LogType = logType;
            LogGroup = logGroup;
            Message = message;
            Hint = hint;
            Timestamp = timestamp;
            ErrorObject = errorObject;
            DialogContext = dialogContext;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogEntry"/> class with the specified parameters.
        /// This constructor is used when the log entry contains a message, hint, a list of Unity objects, and optionally a dialog context.
        /// </summary>
        /// <param name="logType">The type of the log entry (e.g., Error, Warning, Info).</param>
        /// <param name="logGroup">The group the log entry belongs to for categorization.</param>
        /// <param name="message">The main log message, providing details about the issue or event.</param>
        /// <param name="hint">Additional context or a suggested solution for the issue.</param>
        /// <param name="timestamp">The timestamp representing when the log entry was created.</param>
        /// <param name="errorObjects">A list of Unity objects related to the log entry.</param>
        /// <param name="dialogContext">Optional: Additional context or actions to be displayed in a dialog.</param>
        public LogEntry(LogType logType, LogGroup logGroup, string message, string hint, DateTime timestamp, List<UnityEngine.Object> errorObjects, ErrorDialogContext dialogContext = null)
        {
            LogType = logType;
            LogGroup = logGroup;
            Message = message;
            Hint = hint;
            Timestamp = timestamp;
            ErrorObjects = errorObjects;
            DialogContext = dialogContext;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogEntry"/> class with the specified parameters.
        /// This constructor is used when the log entry contains a message, hint, two Unity objects, and optionally a dialog context.
        /// </summary>
        /// <param name="logType">The type of the log entry (e.g., Error, Warning, Info).</param>
        /// <param name="logGroup">The group the log entry belongs to for categorization.</param>
        /// <param name="message">The main log message, providing details about the issue or event.</param>
        /// <param name="hint">Additional context or a suggested solution for the issue.</param>
        /// <param name="timestamp">The timestamp representing when the log entry was created.</param>
        /// <param name="errorObject">The primary Unity object that caused the issue or is related to the log entry.</param>
        /// <param name="errorObject2">A secondary Unity object related to the log entry, providing additional context.</param>
        /// <param name="dialogContext">Optional: Additional context or actions to be displayed in a dialog.</param>
        public LogEntry(LogType logType, LogGroup logGroup, string message, string hint, DateTime timestamp, UnityEngine.Object errorObject, UnityEngine.Object errorObject2, ErrorDialogContext dialogContext = null)
        {
            LogType = logType;
            LogGroup = logGroup;
            Message = message;
            Hint = hint;
            Timestamp = timestamp;
            ErrorObject = errorObject;
            ErrorObject2 = errorObject2;
            DialogContext = dialogContext;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogEntry"/> class with the specified parameters.
        /// This constructor is used when the log entry contains a message, stack trace, hyperlink, and optionally a dialog context.
        /// </summary>
        /// <param name="logType">The type of the log entry (e.g., Error, Warning, Info).</param>
        /// <param name="logGroup">The group the log entry belongs to for categorization.</param>
        /// <param name="message">The main log message, providing details about the issue or event.</param>
        /// <param name="stackTrace">The stack trace associated with the log entry, providing detailed location and cause information.</param>
        /// <param name="timestamp">The timestamp representing when the log entry was created.</param>
        /// <param name="hyperlink">A hyperlink to further documentation or resources related to the log entry.</param>
        /// <param name="dialogContext">Optional: Additional context or actions to be displayed in a dialog.</param>
        public LogEntry(LogType logType, LogGroup logGroup, string message, string stackTrace, DateTime timestamp, string hyperlink, ErrorDialogContext dialogContext = null)
        {
            LogType = logType;
            LogGroup = logGroup;
            Message = message;
            StackTrace = stackTrace;
            Timestamp = timestamp;
            Hyperlink = hyperlink;
            DialogContext = dialogContext;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogEntry"/> class with the specified parameters.
        /// This constructor is used when the log entry contains a message, hint, Unity object, hyperlink, and optionally a dialog context.
        /// </summary>
        /// <param name="logType">The type of the log entry (e.g., Error, Warning, Info).</param>
        /// <param name="logGroup">The group the log entry belongs to for categorization.</param>
        /// <param name="message">The main log message, providing details about the issue or event.</param>
        /// <param name="hint">Additional context or a suggested solution for the issue.</param>
        /// <param name="timestamp">The timestamp representing when the log entry was created.</param>
        /// <param name="errorObject">The Unity object that caused the issue or is related to the log entry.</param>
        /// <param name="hyperlink">A hyperlink to further documentation or resources related to the log entry.</param>
        /// <param name="dialogContext">Optional: Additional context or actions to be displayed in a dialog.</param>
        public LogEntry(LogType logType, LogGroup logGroup, string message, string hint, DateTime timestamp, UnityEngine.Object errorObject, string hyperlink, ErrorDialogContext dialogContext = null)
        {
            LogType = logType;
            LogGroup = logGroup;
            Message = message;
            Hint = hint;
            Timestamp = timestamp;
            ErrorObject = errorObject;
            Hyperlink = hyperlink;
            DialogContext = dialogContext;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogEntry"/> class with the specified parameters.
        /// This constructor is used when the log entry contains a message, hint, two Unity objects, hyperlink, and optionally a dialog context.
        /// </summary>
        /// <param name="logType">The type of the log entry (e.g., Error, Warning, Info).</param>
        /// <param name="logGroup">The group the log entry belongs to for categorization.</param>
        /// <param name="message">The main log message, providing details about the issue or event.</param>
        /// <param name="hint">Additional context or a suggested solution for the issue.</param>
        /// <param name="timestamp">The timestamp representing when the log entry was created.</param>
        /// <param name="errorObject">The primary Unity object that caused the issue or is related to the log entry.</param>
        /// <param name="errorObject2">A secondary Unity object related to the log entry, providing additional context.</param>
        /// <param name="hyperlink">A hyperlink to further documentation or resources related to the log entry.</param>
        /// <param name="dialogContext">Optional: Additional context or actions to be displayed in a dialog.</param>
        public LogEntry(LogType logType, LogGroup logGroup, string message, string hint, DateTime timestamp, UnityEngine.Object errorObject, UnityEngine.Object errorObject2, string hyperlink, ErrorDialogContext dialogContext = null)
        {
            LogType = logType;
            LogGroup = logGroup;
            Message = message;
            Hint = hint;
            Timestamp = timestamp;
            ErrorObject = errorObject;
            ErrorObject2 = errorObject2;
            Hyperlink = hyperlink;
            DialogContext = dialogContext;
        }
        #endregion
    }
}

/*
 * Gathers debug-console entries from two sources into one list: scene checkers found by attribute
 * and run on request, and Unity log messages passed in one at a time. KnownLogsMessageReceived
 * rebuilds the checkers, refreshes the shared Data snapshot, runs every checker and appends what
 * it returns, then recounts. UnknownLogMessageReceived appends a single Unknown-group entry,
 * recounts and attaches related help entries. Each method that adds or removes entries ends by
 * recomputing the per-type and per-group counters, so those properties match Logs only after such
 * a call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALVERIX.VketCloudSDK.Builder.Components;
using ALVERIX.VketCloudSDK.Core;
using UnityEditor;
using UnityEditor.SceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using LogType = UnityEngine.LogType;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    public class LogManager
    {
        /// <summary>
        /// Shared input handed to every checker; SetData reassigns its fields just before RunCheck,
        /// so checkers read values gathered in the same run.
        /// </summary>
        public DebugLogData Data = new DebugLogData();

        #region Properties

        /// <summary>
        /// Gets the total count of logs.
        /// </summary>
        public int LogCount { get; private set; }

        /// <summary>
        /// Gets the total count of warnings.
        /// </summary>
        public int WarningCount { get; private set; }

        /// <summary>
        /// Gets the total count of errors.
        /// </summary>
        public int ErrorCount { get; private set; }

        /// <summary>
        /// Gets the total count of all logs.
        /// </summary>
        public int AllLogCount { get; private set; }

        #region Unique Log

        /// <summary>
        /// Per-LogGroup tallies filled by UpdateLogGroupCounts; they add up to AllLogCount only
        /// when every entry's group has a case in that switch.
        /// </summary>
        public int UnityOptionCount { get; private set; }
        public int EssentialObjectsCount { get; private set; }
        public int VideoCount { get; private set; }
        public int UiRenderingCount { get; private set; }
        public int MeshRendererCount { get; private set; }
        public int MeshColliderCount { get; private set; }
        public int LightingMapCount { get; private set; }
        public int TransformCount { get; private set; }
        public int FbxCount { get; private set; }
        public int TextureCount { get; private set; }
        public int UnknownCount { get; private set; }

        #endregion

        /// <summary>
        /// Holds both checker results and forwarded Unity messages; the forwarded ones are the
        /// entries in LogGroup.Unknown, which ClearKnownLogs keeps.
        /// </summary>
        public List<LogEntry> Logs = new List<LogEntry>();
        /// <summary>
        /// Rebuilt on every SetCheckList call, so each run uses fresh checker instances and no
        /// checker state carries over between runs.
        /// </summary>
        public List<IKnownError> SceneChecks = new List<IKnownError>();

        #endregion
        #region Known logs

        /// <summary>
        /// The order matters: checkers must exist before RunCheck, Data must be filled before
        /// checkers read it, and counts come last so they include the new entries. Results are
        /// appended, so entries from an earlier run stay unless ClearKnownLogs or ClearLogs ran
        /// first.
        /// </summary>
        public void KnownLogsMessageReceived()
        {
            SetCheckList();
            SetData();
            RunCheck();
            UpdateLogCounts();
            UpdateLogGroupCounts();
        }

        private void SetCheckList()
        {
            SceneChecks = new List<IKnownError>();
            // TypeCache lists the types in loaded editor assemblies that carry
            // SceneCheckAttribute; each is created through its public parameterless constructor.
            TypeCache.TypeCollection types = TypeCache.GetTypesWithAttribute(typeof(SceneCheckAttribute));
            foreach (Type type in types)
            {
                IKnownError checker = Activator.CreateInstance(type) as IKnownError;
                SceneChecks.Add(checker);
            }
        }
        private void SetData()
        {
            Data.AllTextures = DebugLogDataHelper.GetTextures();
            Data.World = DebugLogDataHelper.GetWorldObject();
            Data.Prop = DebugLogDataHelper.GetPropObject();
            Data.AllModels = DebugLogDataHelper.GetMeshObject();
            Data.AllMaterials = DebugLogDataHelper.GetMaterials();
        }
        private void RunCheck()
        {

            foreach (var check in SceneChecks)
            {
                // Each checker runs in its own try block, so one that throws is reported to the
                // Unity console and the remaining checkers still run.
                try
                {
                    // Retrieve and add new logs to the existing logs list.
                    Logs.AddRange(check.OnVketCheckRun(Data));
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogError($"Debug Console Error: {ex}");
                }
            }
            // Severities are recomputed from the whole list, so entries kept from earlier runs and
            // forwarded messages with objects count too.
            UpdateGizmosType();
        }
        #endregion

        #region Unknown logs

        public void OnEditorUpdate()
        {
            // Runs every editor update; while compiling, logs and every count are cleared.
            if (EditorApplication.isCompiling)
            {
                UnityEngine.Debug.ClearDeveloperConsole();
                Logs.Clear();
                UpdateLogCounts();
                UpdateLogGroupCounts();
            }
        }
        public void UnknownLogMessageReceived(string message, string stackTrace, LogType type)
        {
            // Forwarded messages always get LogGroup.Unknown and the current local time; no
            // duplicate filtering happens at this point.
            Logs.Add(new LogEntry(type, LogGroup.Unknown, message, stackTrace, DateTime.Now));
            UpdateLogCounts();
            UpdateLogGroupCounts();
            // Runs after counting because it only attaches RelatedLog links and leaves the counts
            // unchanged.
            CheckLogsForRelatedInfo();
        }

        #endregion

        public void ClearLogs()
        {
            Logs.Clear();
            UpdateLogCounts();
            UpdateLogGroupCounts();
        }

        /// <summary>
        /// Clears every entry and recounts, whatever scene and mode are passed; its shape matches
        /// EditorSceneManager's scene-opened callback.
        /// </summary>
        public void ClearLogs(Scene scene, OpenSceneMode mode)
        {
            Logs.Clear();
            UpdateLogCounts();
            UpdateLogGroupCounts();
        }

        public void ClearKnownLogs()
        {
            // Drops checker results and keeps forwarded Unity messages, so a new check run does
            // not stack on top of old results.
            Logs.RemoveAll(log => log.LogGroup != LogGroup.Unknown);
            UpdateLogCounts();
            UpdateLogGroupCounts();
        }

        public void UpdateLogCounts()
        {
            AllLogCount = 0;
            LogCount = 0;
            WarningCount = 0;
            ErrorCount = 0;

            // Every entry counts here, but LogType.Assert has no case below, so an assert raises
            // AllLogCount without raising any of the three type counts.
            AllLogCount = Logs.Count;

            foreach (var log in Logs)
            {
                switch (log.LogType)
                {
                    case LogType.Log:
                        LogCount++;
                        break;

                    case LogType.Warning:
                        WarningCount++;
                        break;

                    case LogType.Error:
                        ErrorCount++;
                        break;

                    // Exceptions are folded into ErrorCount, e.g. 2 errors and 1 exception give
                    // ErrorCount 3.
                    case LogType.Exception:
                        ErrorCount++;
                        break;
                }
            }
        }

        public void UpdateLogGroupCounts()
        {
            UnityOptionCount = 0;
            EssentialObjectsCount = 0;
            VideoCount = 0;
            UiRenderingCount = 0;
            MeshRendererCount = 0;
            MeshColliderCount = 0;
            LightingMapCount = 0;
            TransformCount = 0;
            FbxCount = 0;
            TextureCount = 0;
            UnknownCount = 0;

            foreach (var log in Logs)
            {
                switch (log.LogGroup)
                {
                    case LogGroup.UnityOption:
                        UnityOptionCount++;
                        break;
                    case LogGroup.EssentialObjects:
                        EssentialObjectsCount++;
                        break;
                    case LogGroup.Video:
                        VideoCount++;
                        break;
                    case LogGroup.UIRendering:
                        UiRenderingCount++;
                        break;
                    case LogGroup.MeshRenderer:
                        MeshRendererCount++;
                        break;
                    case LogGroup.MeshCollider:
                        MeshColliderCount++;
                        break;
                    case LogGroup.LightingMap:
                        LightingMapCount++;
                        break;
                    case LogGroup.Transform:
                        TransformCount++;
                        break;
                    case LogGroup.FBX:
                        FbxCount++;
                        break;
                    case LogGroup.Texture:
                        TextureCount++;
                        break;
                    case LogGroup.Unknown:
                        UnknownCount++;
                        break;
                    // A group with no case here adds to no group counter.
                    default:
                        break;
                }
            }
        }

        public void CheckLogsForRelatedInfo()
        {
            // Each term pairs a substring to look for with a shared entry to link; more terms can
            // be appended to this list.
            List<RelatedLogInfo> searchTerms = new List<RelatedLogInfo>
            {
                RelatedLogInfo.WorldSetting
            };

            // Only Unknown entries are searched, and every call rescans the whole list; each match
            // gets the term's single RelatedLog instance, so all matches point at the same entry
            // object.
            foreach (var log in Logs.Where(log => log.LogGroup == LogGroup.Unknown))
            {
                foreach (var info in searchTerms)
                {
                    if (log.Message.Contains(info.Text))
                    {
                        log.RelatedLog = info.RelatedLog;
                    }
                }
            }
        }

        public void RemoveDuplicateLogs(string message, string stackTrace, UnityEngine.LogType type)
        {
            var duplicateCounts = new Dictionary<string, int>();
            var logsToRemove = new List<LogEntry>();

            // Counts each Message+StackTrace key in list order; the first 10 entries of a key stay
            // and every later one is removed, e.g. 13 identical entries leave 10.
            foreach (var log in Logs)
            {
                var uniqueKey = log.Message + log.StackTrace;

                if (duplicateCounts.ContainsKey(uniqueKey))
                {
                    duplicateCounts[uniqueKey]++;
                    if (duplicateCounts[uniqueKey] > 10)
                    {
                        logsToRemove.Add(log);
                    }
                }
                else
                {
                    duplicateCounts.Add(uniqueKey, 1);
                }
            }

            foreach (var log in logsToRemove)
            {
                Logs.Remove(log);
            }
            UpdateLogCounts();
            UpdateLogGroupCounts();
        }

        public void RemoveSimilarLogs(string message, string stackTrace, UnityEngine.LogType type)
        {
            var groupedLogs = new Dictionary<string, List<LogEntry>>();
            var logsToRemove = new List<LogEntry>();

            foreach (var log in Logs)
            {
                var uniqueKey = log.Message + log.StackTrace;

                if (groupedLogs.ContainsKey(uniqueKey))
                {
                    groupedLogs[uniqueKey].Add(log);
                }
                else
                {
                    groupedLogs[uniqueKey] = new List<LogEntry> { log };
                }
            }

            // Only groups with more than 10 entries are thinned: each later entry is compared with
            // the first and removed if similar, so 11 identical entries collapse to the first.
            // Groups of 10 or fewer stay whole.
            foreach (var group in groupedLogs)
            {
                var similarLogs = group.Value;
                if (similarLogs.Count > 10)
                {
                    for (int i = 1; i < similarLogs.Count; i++)
                    {
                        if (AreLogsSimilar(similarLogs[0], similarLogs[i]))
                        {
                            logsToRemove.Add(similarLogs[i]);
                        }
                    }
                }
            }

            foreach (var log in logsToRemove)
            {
                Logs.Remove(log);
            }
            UpdateLogCounts();
            UpdateLogGroupCounts();
        }

        private bool AreLogsSimilar(LogEntry log1, LogEntry log2)
        {
            int distance1 = LevenshteinDistance(log1.Message, log2.Message);
            int distance2 = LevenshteinDistance(log1.StackTrace, log2.StackTrace);
            // The threshold is 95% of the longer of the first entry's message and stack trace,
            // truncated; e.g. lengths 40 and 200 give 190, and both edit distances must be at most
            // that.
            int threshold = (int)(Math.Max(log1.Message.Length, log1.StackTrace.Length) * 0.95);

            return distance1 <= threshold && distance2 <= threshold;
        }

        /// <summary>
        /// Dynamic-programming edit distance: d[i,j] is the fewest single-character inserts,
        /// deletes or substitutions turning the first i characters of s into the first j of t, e.g.
        /// "cat" to "cut" is 1. The table holds (s.Length+1)×(t.Length+1) ints, so two
        /// 2,000-character traces need about 4 million cells.
        /// </summary>
        private int LevenshteinDistance(string s, string t)
        {
            var d = new int[s.Length + 1, t.Length + 1];

            // Turning a prefix into the empty string, or the reverse, costs its length; these
            // edges seed the table.
            for (int i = 0; i <= s.Length; i++)
            {
                d[i, 0] = i;
            }

            for (int j = 0; j <= t.Length; j++)
            {
                d[0, j] = j;
            }

            for (int i = 1; i <= s.Length; i++)
            {
                for (int j = 1; j <= t.Length; j++)
                {
                    int cost = (s[i - 1] == t[j - 1]) ? 0 : 1;
                    // Takes the cheapest of deleting from s, inserting from t, or keeping or
                    // substituting the current character pair.
                    d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + cost);
                }
            }

            return d[s.Length, t.Length];
        }

        private void UpdateGizmosType()
        {
            // Maps each Unity object named by any entry to the most severe type among those
            // entries.
            var objectLogs = new Dictionary<UnityEngine.Object, LogType>();

            foreach (var log in Logs)
            {
                // && binds tighter than ||, so the list counts only when it is non-null and
                // non-empty.
                if (log.ErrorObject != null || log.ErrorObject2 != null || log.ErrorObjects != null && log.ErrorObjects.Count > 0)
                {
                    var allObjects = new List<UnityEngine.Object>();
                    if (log.ErrorObject != null) allObjects.Add(log.ErrorObject);
                    if (log.ErrorObject2 != null) allObjects.Add(log.ErrorObject2);
                    if (log.ErrorObjects != null) allObjects.AddRange(log.ErrorObjects);

                    // Min keeps the smaller numeric LogType; in Unity's enum Error is 0, Warning 2
                    // and Log 3, so an object named by both a warning and an error ends up as
                    // Error. An object listed twice in one entry is handled by the dictionary.
                    foreach (var obj in allObjects)
                    {
                        if (!objectLogs.ContainsKey(obj))
                        {
                            objectLogs.Add(obj, log.LogType);
                        }

                        // Update the log type for the object if the new log has a higher priority
                        objectLogs[obj] = (LogType)Math.Min((int)objectLogs[obj], (int)log.LogType);
                    }
                }
            }

            // Objects that no entry names are absent from the map handed to the helper.
            GizmosHelper.UpdateGizmosType(objectLogs);
        }
    }
}

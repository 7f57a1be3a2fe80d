/*
 * Scene checker that emits one Transform-group warning for each Transform with a negative local
 * scale on any axis, attaching that Transform as the entry's object.
 */
using System.Collections.Generic;
using ALVERIX.VketCloudSDK.Core;
using UnityEngine;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    [SceneCheck]
    public class TransformValueDebugLog : IKnownError
    {
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data)
        {
            var logList = new List<LogEntry>();
            var allTransforms = DebugLogDataHelper.GetAllComponentsInScene<Transform>();
            foreach (var transform in allTransforms)
            {
                // activeSelf reads only the object's own flag, so a transform under an inactive
                // parent is still checked.
                if (transform.gameObject.activeSelf)
                {
                    var localScale = transform.localScale;
                    // Any single negative axis is enough, e.g. a scale of (1, -1, 1) warns.
                    if (localScale.x < 0 || localScale.y < 0 || localScale.z < 0)
                    {
                        logList.Add(new LogEntry(LogType.Warning, LogGroup.Transform, TranslationDatabase.GetTranslation("DebugConsole_Transform_NegativeScaleMessage"), TranslationDatabase.GetTranslation("DebugConsole_Transform_NegativeScaleHint"), System.DateTime.Now, transform, dialogContext: null));
                    }
                }
            }
            return logList;
        }
    }
}

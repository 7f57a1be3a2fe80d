/*
 * Warns about mesh colliders in the scene, skipping objects named "Preview" or "PreviewObject" and
 * objects tagged EditorOnly. Each remaining collider is tested twice: once for a MeshRenderer on
 * the same object and once for a missing heliodor.HEOMeshCollider. One object can therefore yield
 * two entries, and both point at the collider's GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using ALVERIX.VketCloudSDK.DebugLog;
using ALVERIX.VketCloudSDK.Core;

using UnityEngine;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    [SceneCheck]
    public class MeshColliderDebugLog : IKnownError
    {
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data)
        {
            List<LogEntry> result = new List<LogEntry>();
            var colliders = DebugLogDataHelper.GetAllComponentsInScene<MeshCollider>();
            foreach (var mc in colliders)
            {
                if (mc.gameObject.name == "Preview" || mc.gameObject.name == "PreviewObject"
                                                     || mc.gameObject.CompareTag("EditorOnly")) continue;

                if (mc.GetComponent<MeshRenderer>())
                {
                    LogEntry newEntry = new LogEntry(LogType.Warning, LogGroup.MeshCollider,
                        TranslationDatabase.GetTranslation("DebugConsole_MeshCollider_MeshRendererMessage"),
                        TranslationDatabase.GetTranslation("DebugConsole_MeshCollider_MeshRendererHint"),
                        DateTime.Now,
                        mc.gameObject);
                    result.Add(newEntry);
                }

                // GetComponent looks only on the collider's own GameObject, so a component on a
                // parent or child does not count.
                if (!mc.GetComponent<heliodor.HEOMeshCollider>())
                {
                    LogEntry newEntry = new LogEntry(LogType.Warning, LogGroup.MeshCollider,
                        TranslationDatabase.GetTranslation("DebugConsole_MeshCollider_MeshColliderNotHavingHEOMessage"),
                        TranslationDatabase.GetTranslation("DebugConsole_MeshCollider_MeshColliderNotHavingHEOHint"),
                        DateTime.Now,
                        mc.gameObject);
                    result.Add(newEntry);
                }
            }

            return result;
        }
    }
}

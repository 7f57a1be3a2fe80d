/*
 * Warns about each MeshFilter in the scene that has no shared mesh assigned. Objects named
 * "Preview" or "PreviewObject" and objects tagged EditorOnly are skipped. Entries go into the
 * MeshRenderer log group and point at the filter's GameObject.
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
    public class MeshFilterDebugLog : IKnownError
    {
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data)
        {
            List<LogEntry> result = new List<LogEntry>();
            var meshFilters = DebugLogDataHelper.GetAllComponentsInScene<MeshFilter>();
            foreach (var mf in meshFilters)
            {
                if (mf.gameObject.name == "Preview" || mf.gameObject.name == "PreviewObject"
                                                    || mf.gameObject.CompareTag("EditorOnly")) continue;

                // Only the shared mesh is read, so the test does not create a mesh instance the
                // way reading the mesh property would.
                if (mf.sharedMesh == null)
                {
                    LogEntry newEntry = new LogEntry(LogType.Warning, LogGroup.MeshRenderer,
                        TranslationDatabase.GetTranslation("DebugConsole_MeshFilter_NoMeshMessage"),
                        TranslationDatabase.GetTranslation("DebugConsole_MeshFilter_NoMeshHint"),
                        DateTime.Now,
                        mf.gameObject);
                    result.Add(newEntry);
                }
            }

            return result;
        }
    }
}

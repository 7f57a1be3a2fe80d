/*
 * Scans every MeshFilter in the scene and reports one Error entry for each filter whose shared
 * mesh is not readable. Each entry points at the GameObject that owns the filter. Objects named
 * Preview or PreviewObject, objects tagged EditorOnly and filters with no mesh are skipped.
 */
using System.Collections.Generic;
using ALVERIX.VketCloudSDK.Core;
namespace ALVERIX.VketCloudSDK.DebugLog
{
    [SceneCheck]
    public class FBXReadWriteDebugLog : IKnownError
    {
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data)
        {
            List<LogEntry> logs = new();

            // メッシュの読み込み許可がfalseのメッシュがあったら報告
            // シーン内の全てのコンポーネントを取得
            var components = DebugLogDataHelper.GetAllComponentsInScene<UnityEngine.MeshFilter>();

            // メッシュのリードライトを検出
            foreach (var component in components)
            {
                // プレビュー、エディタオンリーのコンポーネントは除外
                if (component.gameObject.name == "Preview" || component.gameObject.name == "PreviewObject"
                                                           || component.gameObject.CompareTag("EditorOnly"))
                    continue;

                var mesh = component.sharedMesh;

                // A MeshFilter with no assigned mesh has nothing to inspect, so it is passed over
                // instead of producing an entry.
                if (mesh == null) continue;

                // In Unity, isReadable is false when the mesh's Read/Write import setting is off.
                if (!mesh.isReadable)
                {
                    var log = new LogEntry(
                        UnityEngine.LogType.Error,
                        LogGroup.FBX,
                        TranslationDatabase.GetTranslation("DebugConsole_FBX_ReadWriteDisabledMessage"),
                        TranslationDatabase.GetTranslation("DebugConsole_FBX_ReadWriteDisabledHint"),
                        System.DateTime.Now,
                        component.gameObject,
                        null
                    );
                    
                    logs.Add(log);
                }
            }
            // The result is an empty list, not null, when every mesh is readable or the scene has
            // no MeshFilter.
            return logs;
        }
    }
}

using UnityEngine;
using System.Collections.Generic;
using ALVERIX.VketCloudSDK.Core;

namespace ALVERIX.VketCloudSDK.DebugLog {

    /// <summary>
    /// Checks whether there is an SkinnedMeshRenderer
    /// </summary>
    [SceneCheck]
    public class SkinnedMeshRendererDebugLog : IKnownError {

        /// <summary>
        ///  Called when DebugLogSystem.CheckForErrors is called.
        /// </summary>
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data) {
            // One entry is added per active skinned renderer, so an empty scene returns an empty
            // list rather than null.
            var results = new List<LogEntry>();

            List<SkinnedMeshRenderer> skinnedMeshRenderers = DebugLogDataHelper.GetAllComponentsInScene<SkinnedMeshRenderer>();

            // The length test only skips the loop; an empty list would add nothing either way.
            if (skinnedMeshRenderers.Count != 0) {
                foreach (var smr in skinnedMeshRenderers) {
                    Renderer renderer = smr.GetComponent<Renderer>();

                    // A renderer with no Renderer component is skipped rather than reported.
                    if (renderer == null)
                        continue;
                    // Objects that are inactive in the hierarchy, including those under an
                    // inactive parent, are not reported.
                    if (!renderer.gameObject.activeInHierarchy)
                        continue;

                    // The renderer is passed as the object to select when the entry is clicked.
                    results.Add(
                        new LogEntry(
                            LogType.Warning // 警告に指定
                            , LogGroup.MeshRenderer // グループを指定
                            , TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_SkinnedMeshRendererMessage") // 表題
                            , TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_SkinnedMeshRendererHint") // 詳細
                            , System.DateTime.Now // ログの日付
                            , renderer // クリック時に選択するオブジェクト
                        )
                    );
                }
            }

            return results;
        }

    }
}

/*
 * Counts triangles over the active scene's enabled mesh renderers and skinned mesh renderers, then
 * returns one hard-limit warning, one recommended-limit warning, or nothing. Each root object's
 * hierarchy is searched, and objects named Preview or PreviewObject or tagged EditorOnly are
 * skipped. The warning links to a manual page chosen by the editor language.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using ALVERIX.VketCloudSDK.Core;

namespace ALVERIX.VketCloudSDK.DebugLog {

    /// <summary>
    /// Checks the total triangle count of the scene
    /// </summary>
    [SceneCheck]
    public class TriangleDebugLog : IKnownError {

        /// <summary>
        /// Critical threshold for triangle count
        /// </summary>
        public const int MAX_COUNT = 800000;
        /// <summary>
        /// Recommended ceiling. A count above it but not above MAX_COUNT, for example 700,000, gets
        /// the softer warning.
        /// </summary>
        public const int RECOMMEND_COUNT = 600000;

        /// <summary>
        /// Static field that is reassigned from TranslationSettings.instance on every run.
        /// </summary>
        static TranslationSettings settings;        

        /// <summary>
        /// Called when DebugLogSystem.CheckForErrors is called.
        /// </summary>
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data) {

            // Running total; each mesh adds its index count divided by three.
            int triangles = 0;

            // Get all renderers in the scene
            Scene scene = SceneManager.GetActiveScene();
            GameObject[] rootGameObjects = scene.GetRootGameObjects();
            
            foreach(var rootGameObject in rootGameObjects) {
                // Called without includeInactive, GetComponentsInChildren already leaves out
                // components on inactive GameObjects. The test below adds the renderer.enabled
                // requirement.
                MeshRenderer[] meshRenderers = rootGameObject.GetComponentsInChildren<MeshRenderer>();
                foreach (MeshRenderer renderer in meshRenderers) {
                    if (renderer.gameObject.name=="Preview")
                        continue;
                    if (renderer.gameObject.name == "PreviewObject")
                        continue; 
                    if (renderer.gameObject.tag == "EditorOnly")
                        continue;

                    if (renderer.gameObject.activeSelf && renderer.enabled)
                    {
                        var meshFilter = renderer.GetComponent<MeshFilter>();
                        if (meshFilter && meshFilter.sharedMesh && meshFilter.sharedMesh != null) {
                                // The triangles array holds three indices per triangle across all
                                // submeshes, so 36 indices add 12. A mesh shared by several
                                // renderers is counted once for each renderer.
                                triangles += meshFilter.sharedMesh.triangles.Length / 3;
                        }
                    }
                }
                SkinnedMeshRenderer[] skinnedMeshRenderers = rootGameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
                foreach(SkinnedMeshRenderer renderer in skinnedMeshRenderers){
                    if (renderer.gameObject.name=="Preview")
                        continue;
                    if (renderer.gameObject.name == "PreviewObject")
                        continue; 
                    if (renderer.gameObject.tag == "EditorOnly")
                        continue;
                    // Skinned meshes are counted from their shared mesh in the same way, and a
                    // renderer with no mesh adds nothing.
                    if (renderer.gameObject.activeSelf && renderer.enabled && renderer.sharedMesh != null) {
                            triangles += renderer.sharedMesh.triangles.Length / 3;
                    }
                }
            }

            // Default page, kept for every language other than Japanese.
            var errorPageUrl = "https://docs.unity3d.com/2019.4/Documentation/Manual/mesh-compression.html";
            settings = TranslationSettings.instance;

            if(settings.Language == SystemLanguage.English)
                errorPageUrl = "https://docs.unity3d.com/2019.4/Documentation/Manual/mesh-compression.html";
            else if(settings.Language == SystemLanguage.Japanese)
                errorPageUrl = "https://docs.unity3d.com/ja/current/Manual/mesh-compression.html";

            // This test comes first, so a count above 800,000 gets only the hard-limit warning. A
            // count of exactly 800,000 falls to the recommended branch.
            if (triangles > MAX_COUNT)
            {
                // The hint's @ characters become commas, and the current count is appended on a
                // new line.
                return new LogEntry[] {
                    new LogEntry(
                        LogType.Warning // 警告に指定
                        , LogGroup.MeshRenderer // グループを指定
                        , TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_MaxPolygonNumberMessage") // 表題
                        , TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_MaxPolygonNumberHint").Replace('@',',') + string.Format("\n{0}: {1}", TranslationDatabase.GetTranslation("DebugConsole_CurrentSetting"), triangles) // 詳細
                        , System.DateTime.Now // ログの日付
                        , errorPageUrl
                    )
                };
            }
            else if (triangles > RECOMMEND_COUNT)
            {
                // Same layout as the hard-limit entry, without the character replacement.
                return new LogEntry[] {
                    new LogEntry(
                        LogType.Warning // 警告に指定
                        , LogGroup.MeshRenderer // グループを指定
                        , TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_RecPolygonNumberMessage") // 表題
                        , TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_RecPolygonNumberHint") + string.Format("\n{0}: {1}", TranslationDatabase.GetTranslation("DebugConsole_CurrentSetting"), triangles) // 詳細
                        , System.DateTime.Now // ログの日付
                        , errorPageUrl
                    )
                };
            }

            // Return no results
            return new LogEntry[] { };
        }
    }
}

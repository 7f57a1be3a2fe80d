/*
 * Validates the HEOField components in the scene and returns warnings and errors, each tied to the
 * GameObject at fault. OnVketCheckRun returns nothing when the scene has no HEOField. Otherwise it
 * appends entries in a fixed order: renderers outside any field, fields nested under another
 * field, fields with colliders but zero triangles, and fields with no usable renderer. Last comes
 * at most one entry for a field whose enabled HEOColliders all have a type other than
 * ALL_COLLIDER. Many of the filters share ShouldInclude, and every entry is built by
 * CreateLogEntry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALVERIX.VketCloudSDK.Builder.Components;
using ALVERIX.VketCloudSDK.Core;
using UnityEngine;
using static HEOExporter.HEOComponent;
namespace ALVERIX.VketCloudSDK.DebugLog
{
    [SceneCheck]
    public class FieldDebugLog : IKnownError
    {
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data)
        {
            List<LogEntry> logs = new();

            var fields = DebugLogDataHelper.GetAllComponentsInScene<HEOField>();
            // With no HEOField at all, every later check is skipped, including the
            // renderer-outside-field check; RequiredComponentsDebugLog reports the missing field.
            if(!fields.Any())
                return logs;
            // The Collect methods return lazy LINQ queries, and AddRange is what enumerates them
            // and creates the entries.
            logs.AddRange(CollectLogsRendererHasNoParentField());
            logs.AddRange(CollectLogsNestedField(fields));
            logs.AddRange(CollectLogsFieldHasMeshOrCollider(fields));
            logs.AddRange(CollectLogsFieldHasNoMesh(fields));

            var (hasNonColliderTypeVkcNodeCollider, field) = GetFieldWithNonColliderTypeVkcNodeCollider(fields);
            if (hasNonColliderTypeVkcNodeCollider)
            {
                string errorMessage = TranslationDatabase.GetTranslation("DebugLogSystem_HEOColliderMissingError_Text");
                // Every '*' in the translated hint is shown as a comma.
                string errorHint = TranslationDatabase.GetTranslation("DebugLogSystem_HEOColliderMissingError_Hint").Replace("*", ",");
                LogEntry log = CreateLogEntry(
                    UnityEngine.LogType.Warning,
                    errorMessage,
                    errorHint,
                    field
                );
                logs.Add(log);
            }

            return logs;
        }
        /// <summary>
        /// Walks the fields in order and stops at the first included field that has at least one
        /// enabled, included HEOCollider, where none of those colliders is ALL_COLLIDER. It returns
        /// the GameObject of that field's first such collider, not of the field itself. A field
        /// with no qualifying collider, or with any ALL_COLLIDER among them, never matches.
        /// </summary>
        private (bool ok, GameObject element) GetFieldWithNonColliderTypeVkcNodeCollider(IEnumerable<HEOField> fields)
        {
            foreach (var field in fields)
            {
                if (!ShouldInclude(field))
                    continue;

                var vkcNodeColliders = field.GetComponentsInChildren<heliodor.HEOCollider>()
                    .Where(x => x.enabled)
                    .Where(x => ShouldInclude(x));
                if (!vkcNodeColliders.Any())
                    continue;

                // For example, a field with two colliders, one of them ALL_COLLIDER, fails All and
                // is skipped; a field whose colliders are all of other types matches.
                if (vkcNodeColliders.All(collider => collider.colliderType != EHEOColliderType.ALL_COLLIDER))
                {
                    // Any already passed above, so FirstOrDefault finds a collider here; it
                    // re-runs the same query.
                    return (true, vkcNodeColliders.FirstOrDefault()?.gameObject);
                }
            }

            return (false, null);
        }
        /// <summary>
        /// Looks at every MeshRenderer and SkinnedMeshRenderer object in the whole scene and flags
        /// the ones with no HEOField on themselves or an ancestor. Only the EditorOnly tag is
        /// excluded here, so Preview-named objects are still checked.
        /// </summary>
        private IEnumerable<LogEntry> CollectLogsRendererHasNoParentField()
        {
            // シーン内のMeshRendererとSkinnedMeshRendererの親がHEOFieldではない場合、ログを作成
            // Create a log if the parent of MeshRenderer and SkinnedMeshRenderer in the scene is not HEOField
            var meshRenderers = DebugLogDataHelper.GetAllComponentsInScene<MeshRenderer>().Select(x => x.gameObject);
            var skinMeshRenderers = DebugLogDataHelper.GetAllComponentsInScene<SkinnedMeshRenderer>().Select(x => x.gameObject);
            var rendererObjects = meshRenderers.Concat(skinMeshRenderers).Where(x => x.GetComponentInParent<HEOField>() == null && !x.CompareTag("EditorOnly"));
            string title = TranslationDatabase.GetTranslation("DebugLogSystem_NotdParentMeshHEOfield_Text");
            string hint = TranslationDatabase.GetTranslation("DebugLogSystem_NotdParentMeshHEOfield_Hint");
            return rendererObjects.Select(x => CreateLogEntry(UnityEngine.LogType.Warning, title, hint, x));
        }
        private IEnumerable<LogEntry> CollectLogsNestedField(IEnumerable<HEOField> fields)
        {
            // ネストしているフィールドを確認
            // Check for nested fields
            IEnumerable<HEOField> nestedField = fields.Where(x => x.transform.parent != null).Where(x => x.transform.parent.GetComponentInParent<HEOField>(true) != null);
            string title = TranslationDatabase.GetTranslation("DebugLogSystem_NestedHEOfield_Text");
            string hint = TranslationDatabase.GetTranslation("DebugLogSystem_NestedHEOfield_Hint");
            return nestedField.Select(x => CreateLogEntry(UnityEngine.LogType.Error, title, hint, x.gameObject));
        }
        /// <summary>
        /// Warns for fields that end up with zero triangles yet at least one included collider,
        /// meaning they have collision but no visible geometry.
        /// </summary>
        private IEnumerable<LogEntry> CollectLogsFieldHasMeshOrCollider(IEnumerable<HEOField> fields)
        {
            // フィールドにMeshまたはColliderが存在しているか確認
            // Check if mesh or collider is present in the field
            var noPolygonCountFields = CollectFieldsHaveCollider(fields);

            string title = TranslationDatabase.GetTranslation("HEOExporter_EmptyObject");
            string hint = TranslationDatabase.GetTranslation("HEOExporter_EmptyObjectMessage");
            return noPolygonCountFields.Select(x => CreateLogEntry(UnityEngine.LogType.Warning, title, hint, x.gameObject));
        }
        /// <summary>
        /// Flags each field that lacks an enabled, included renderer. Unlike the polygon count,
        /// this check accepts a renderer that has no mesh.
        /// </summary>
        private IEnumerable<LogEntry> CollectLogsFieldHasNoMesh(IEnumerable<HEOField> fields)
        {
            var fieldWithoutMeshRenderer = fields.Where(field => !HasValidMeshRenderer(field));
            string title = TranslationDatabase.GetTranslation("HEOExporter_NoMeshRenderer");
            string hint = TranslationDatabase.GetTranslation("HEOExporter_NoMeshRendererMessage");
            return  fieldWithoutMeshRenderer.Select(field => CreateLogEntry(UnityEngine.LogType.Warning, title, hint, field.gameObject));
        }

        /// <summary>
        /// Three filters run in turn: the field's own object must not be tagged EditorOnly, its
        /// included renderers must total zero triangle indices, and it must hold an enabled,
        /// included collider.
        /// </summary>
        private IEnumerable<HEOField> CollectFieldsHaveCollider(IEnumerable<HEOField> fields)
        {
            return fields
                .Where(n => !n.gameObject.CompareTag("EditorOnly"))
                .Where(x => CalculatePolygonCount(x) == 0)
                .Where(x => HasCollider(x));

        }

        private bool HasVkcNodeColliderOfTypeCollider(HEOField field)
        {
            return field.GetComponentsInChildren<heliodor.HEOCollider>()
                .Where(x => x.enabled)
                .Where(x => ShouldInclude(x))
                .Any(collider => collider.colliderType == EHEOColliderType.ALL_COLLIDER);
        }

        /// <summary>
        /// triangles.Length counts index entries, three per triangle, so a single quad mesh (two
        /// triangles) adds 6. The caller only compares the total with zero. A MeshRenderer counts
        /// only if it has a MeshFilter with a mesh.
        /// </summary>
        private int CalculatePolygonCount(HEOField field)
        {
            var alivedMeshCount =
                field.GetComponentsInChildren<MeshRenderer>()
                    .Where(x => x.enabled)
                    .Where(x => ShouldInclude(x))
                    .Where(x => x.GetComponent<MeshFilter>() != null)
                    .Where(x => x.GetComponent<MeshFilter>().sharedMesh != null)
                    .Sum(m => m.GetComponent<MeshFilter>().sharedMesh.triangles.Length);

            var alivedSkinnedMeshCount =
                field.GetComponentsInChildren<SkinnedMeshRenderer>()
                    .Where(x => x.enabled)
                    .Where(x => ShouldInclude(x))
                    .Where(x => x.sharedMesh != null)
                    .Sum(m => m.sharedMesh.triangles.Length);
            return alivedMeshCount + alivedSkinnedMeshCount;
        }
        /// <summary>
        /// Only Box, Mesh and Sphere colliders are considered. A field whose only collider is a
        /// CapsuleCollider returns false.
        /// </summary>
        private bool HasCollider(HEOField field)
        {
            bool hasColliderOfHEOField = false;
            hasColliderOfHEOField |= field.GetComponentsInChildren<BoxCollider>()
                .Where(x => x.enabled)
                .Any(x => ShouldInclude(x)); // EditorOnlyタグとinactiveが付いているColliderは除く
            hasColliderOfHEOField |= field.GetComponentsInChildren<MeshCollider>()
                .Where(x => x.enabled)
                .Any(x => ShouldInclude(x));
            hasColliderOfHEOField |= field.GetComponentsInChildren<SphereCollider>()
                .Where(x => x.enabled)
                .Any(x => ShouldInclude(x));
            return hasColliderOfHEOField;
        }

        /// <summary>
        /// This is the common exclusion rule. A component is dropped if its object is named Preview
        /// or PreviewObject, is tagged EditorOnly, or is inactive in the hierarchy, for example
        /// under a disabled parent.
        /// </summary>
        private bool ShouldInclude(Component target)
        {
            var gameObject = target.gameObject;
            if (gameObject.name == "Preview" || gameObject.name == "PreviewObject")
                return false;
            if (gameObject.CompareTag("EditorOnly"))
                return false;
            if (!gameObject.activeInHierarchy)
                return false;
            return true;
        }

        /// <summary>
        /// Every entry from this class uses LogGroup.EssentialObjects, the current local time, and
        /// the given target object.
        /// </summary>
        private LogEntry CreateLogEntry(UnityEngine.LogType logType, string title, string hint, UnityEngine.Object target)
        {
            return new LogEntry(logType, LogGroup.EssentialObjects, title, hint, DateTime.Now, target, null);
        }
        private bool HasValidMeshRenderer(HEOField field)
        {
            // Passing true also collects inactive children, but ShouldInclude then discards them
            // through activeInHierarchy.
            var meshRenderers = field.GetComponentsInChildren<MeshRenderer>(true)
                .Where(r => r.enabled && ShouldInclude(r));
            var skinnedMeshRenderers = field.GetComponentsInChildren<SkinnedMeshRenderer>(true)
                .Where(r => r.enabled && ShouldInclude(r));

            return meshRenderers.Any() || skinnedMeshRenderers.Any();
        }
    }
}

/*
 * Inspects every Renderer component in the scene and collects warnings in the MeshRenderer log
 * group. Objects named "Preview" or "PreviewObject" and objects tagged EditorOnly are skipped. For
 * each renderer it checks, in order, missing materials, the reflection probe mode, and whether the
 * same GameObject carries one of six renderer types that share the RenderNotSupportedHint text.
 * One renderer can produce several entries, because no test stops the others.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using ALVERIX.VketCloudSDK.DebugLog;
using ALVERIX.VketCloudSDK.Core;

using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Tilemaps;
using UnityEngine.U2D;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    [SceneCheck]
    public class MeshRendererDebugLog : IKnownError
    {
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data)
        {
            List<LogEntry> result = new List<LogEntry>();
            var renderers = DebugLogDataHelper.GetAllComponentsInScene<Renderer>();
            foreach (var renderer in renderers)
            {
                if (renderer.gameObject.name == "Preview" || renderer.gameObject.name == "PreviewObject"
                                                          || renderer.gameObject.CompareTag("EditorOnly"))
                    continue;

                // An empty material array gives one warning here, and the loop below then does not
                // run. A non-empty array gives one identical warning per null slot. Example: three
                // slots with two empty yield two entries.
                if (renderer.sharedMaterials.Length == 0)
                {
                    LogEntry newEntry = new LogEntry(LogType.Warning, LogGroup.MeshRenderer,
                        TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_NoMaterialMessage"),
                        TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_NoMaterialHint"),
                        DateTime.Now,
                        renderer.gameObject);
                    result.Add(newEntry);
                }

                foreach (var material in renderer.sharedMaterials)
                {
                    if (material == null)
                    {
                        LogEntry newEntry = new LogEntry(LogType.Warning, LogGroup.MeshRenderer,
                            TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_NoMaterialMessage"),
                            TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_NoMaterialHint"),
                            DateTime.Now,
                            renderer.gameObject);
                        result.Add(newEntry);
                    }
                }

                // Every mode other than Simple is warned about, including Off and the blend modes.
                // The hint's "*" characters become commas, and the entry's last argument comes
                // from a translation key rather than a fixed string.
                if (renderer.reflectionProbeUsage != ReflectionProbeUsage.Simple)
                {
                    LogEntry newEntry =
                        new LogEntry(LogType.Warning, LogGroup.MeshRenderer,
                            TranslationDatabase.GetTranslation(
                                "DebugConsole_MeshRenderer_ReflectionProbeNotSetAsSimple_Text"),
                            TranslationDatabase.GetTranslation(
                                "DebugConsole_MeshRenderer_ReflectionProbeNotSetAsSimple_Hint").Replace("*", ","),
                            System.DateTime.Now,
                            renderer.gameObject,
                            TranslationDatabase.GetTranslation(
                                "DebugConsole_MeshRenderer_ReflectionProbeNotSetAsSimple_Hyperlink"));
                    result.Add(newEntry);
                }

                // These six tests look only on the GameObject of the renderer being examined. A
                // CanvasRenderer, for example, is reported only when that object also has a
                // Renderer. Each test also requires the object to be active in the hierarchy,
                // which the tests above do not. Each passes the found component, not the
                // GameObject, as the entry's object.
                BillboardRenderer billboardRenderer = renderer.GetComponent<BillboardRenderer>();
                if (billboardRenderer && billboardRenderer.gameObject.activeInHierarchy)
                {
                    LogEntry newEntry = new LogEntry(LogType.Warning, LogGroup.MeshRenderer,
                        TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_BillboardRendererMessage"),
                        TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_RenderNotSupportedHint"),
                        System.DateTime.Now,
                        billboardRenderer);
                    result.Add(newEntry);
                }

                CanvasRenderer canvasRenderer = renderer.GetComponent<CanvasRenderer>();
                if (canvasRenderer && canvasRenderer.gameObject.activeInHierarchy)
                {
                    LogEntry newEntry = new LogEntry(LogType.Warning, LogGroup.MeshRenderer,
                        TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_CanvasRendererMessage"),
                        TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_RenderNotSupportedHint"),
                        System.DateTime.Now,
                        canvasRenderer);
                    result.Add(newEntry);
                }

                SpriteRenderer spriteRenderer = renderer.GetComponent<SpriteRenderer>();
                if (spriteRenderer && spriteRenderer.gameObject.activeInHierarchy)
                {
                    LogEntry newEntry = new LogEntry(LogType.Warning, LogGroup.MeshRenderer,
                        TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_SpriteRendererMessage"),
                        TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_RenderNotSupportedHint"),
                        System.DateTime.Now,
                        spriteRenderer);
                    result.Add(newEntry);
                }

                SpriteShapeRenderer spriteShapeRenderer = renderer.GetComponent<SpriteShapeRenderer>();
                if (spriteShapeRenderer && spriteShapeRenderer.gameObject.activeInHierarchy)
                {
                    LogEntry newEntry = new LogEntry(LogType.Warning, LogGroup.MeshRenderer,
                        TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_SpriteShapeRendererMessage"),
                        TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_RenderNotSupportedHint"),
                        System.DateTime.Now,
                        spriteShapeRenderer);
                    result.Add(newEntry);
                }

                TilemapRenderer tilemapRenderer = renderer.GetComponent<TilemapRenderer>();
                if (tilemapRenderer && tilemapRenderer.gameObject.activeInHierarchy)
                {
                    LogEntry newEntry = new LogEntry(LogType.Warning, LogGroup.MeshRenderer,
                        TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_TilemapRenderer"),
                        TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_RenderNotSupportedHint"),
                        System.DateTime.Now,
                        tilemapRenderer);
                    result.Add(newEntry);
                }

                TrailRenderer trailRenderer = renderer.GetComponent<TrailRenderer>();
                if (trailRenderer && trailRenderer.gameObject.activeInHierarchy)
                {
                    LogEntry newEntry = new LogEntry(LogType.Warning, LogGroup.MeshRenderer,
                        TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_TrailRendererMessage"),
                        TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_RenderNotSupportedHint"),
                        System.DateTime.Now,
                        trailRenderer);
                    result.Add(newEntry);
                }
            }

            return result;
        }
    }
}

/*
 * Scene checker that walks every root object of the active scene and emits a UIRendering warning
 * for each SpriteRenderer and each CanvasRenderer it finds on an object whose own active flag is
 * set. An object carrying both components produces two entries, each naming its component.
 */
using System.Collections.Generic;
using ALVERIX.VketCloudSDK.Core;
using UnityEngine;
using UnityEditor;
using UnityEngine.SceneManagement;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    [SceneCheck]
    public class UIDebugLog : IKnownError
    {
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data)
        {
            var logList = new List<LogEntry>();
            var targetScene = SceneManager.GetActiveScene();
            var rootObjects = targetScene.GetRootGameObjects();
            foreach (var gameObj in rootObjects)
            {
                // Passing true includes inactive children, and the activeSelf test below then
                // filters on each object's own flag, so a renderer under an inactive parent still
                // warns.
                var spriteRenderers = gameObj.GetComponentsInChildren<SpriteRenderer>(true);
                foreach (var spriteRenderer in spriteRenderers)
                {
                    if (spriteRenderer.gameObject.activeSelf)
                    {
                        logList.Add(new LogEntry(LogType.Warning, LogGroup.UIRendering, TranslationDatabase.GetTranslation("DebugConsole_UIRenderer_SpriteRendererMessage"), TranslationDatabase.GetTranslation("DebugConsole_UIRenderer_SpriteRendererHint"), System.DateTime.Now, spriteRenderer, dialogContext: null));
                    }
                }

                // A second pass over the same root object, so one root's sprite warnings come
                // before its canvas warnings in the list.
                var canvasRenderers = gameObj.GetComponentsInChildren<CanvasRenderer>(true);
                foreach (var canvasRenderer in canvasRenderers)
                {
                    if (canvasRenderer.gameObject.activeSelf)
                    {
                        logList.Add(new LogEntry(LogType.Warning, LogGroup.UIRendering, TranslationDatabase.GetTranslation("DebugConsole_UIRenderer_CanvasRendererMessage"), TranslationDatabase.GetTranslation("DebugConsole_UIRenderer_CanvasRendererHint"), System.DateTime.Now, canvasRenderer, dialogContext: null));
                    }
                }
            }
            return logList;
        }
    }
}

/*
 * Warns about materials in the scene whose shader is not in ShaderDebugLogHelper.ALLOW_SHADERS.
 * Every MeshRenderer's shared materials are scanned, skipping null slots, objects named "Preview"
 * or "PreviewObject" and objects tagged EditorOnly. Each entry carries the material and its
 * shader. A material gets at most one entry, however many renderers use it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using ALVERIX.VketCloudSDK.DebugLog;
using ALVERIX.VketCloudSDK.Core;

using UnityEditor;
using UnityEngine;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    [SceneCheck]
    public class ShaderDebugLog : IKnownError
    {
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data)
        {
            var result = new List<LogEntry>();

            AllowShaderCheck(result);

            // Only MeshRenderer is queried, so materials on other renderer types, such as
            // SkinnedMeshRenderer, are not checked here.
            foreach (var renderer in DebugLogDataHelper.GetAllComponentsInScene<MeshRenderer>())
            {
                if (renderer.gameObject.name == "Preview" || renderer.gameObject.name == "PreviewObject"
                                                          || renderer.gameObject.tag == "EditorOnly") continue;

                foreach (var material in renderer.sharedMaterials)
                {
                    if (material)
                    {
                        Shader shader = material.shader;

                        // Membership is by shader object, not by name. A shader with the same name
                        // as an allowed one but from a different asset still fails.
                        if (!ShaderDebugLogHelper.ALLOW_SHADERS.Contains(shader))
                        {
                            LogEntry newEntry = new LogEntry(LogType.Warning,
                                LogGroup.MeshRenderer,
                                TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_ShaderNotSupportedMessage"),
                                TranslationDatabase.GetTranslation("DebugConsole_MeshRenderer_ShaderNotSupportedHint"),
                                System.DateTime.Now, material, shader);
                            // Keeps out a second entry for a material used by several renderers.
                            if (!result.Any(entry => entry.ErrorObject == material))
                            {
                                result.Add(newEntry);
                            }
                        }
                    }
                }
            }

            return result;
        }

        private void AllowShaderCheck(List<LogEntry> results)
        {
            var fields = typeof(ShaderDebugLogHelper).GetFields(System.Reflection.BindingFlags.Public |
                                                                System.Reflection.BindingFlags.Static);

            var stringList = new List<string>();
            foreach (var field in fields)
            {
                if (field.FieldType == typeof(string))
                {
                    stringList.Add(field.GetValue(null) as string);
                }
            }
        }
    }
}

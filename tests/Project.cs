using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using ALVERIX.VketCloudSDK.Core;
using ALVERIX.VketCloudSDK.DebugLog;
using UnityEditor;
using UnityEditor.Rendering;
using UnityEditor.SceneManagement;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ALVERIX.VketCloudSDK.DebugLog.Tests
{
    /// <summary>
    /// Plays the editor for the tests: one project folder as the working directory, the SDK
    /// loaded once, and a new scene with clean project settings per test.
    /// </summary>
    internal static class Project
    {
        public const string FurShaderGuid = "cfb6ad51bd708944bac2a20388208861";

        static Project()
        {
            Root = Path.Combine(Path.GetTempPath(), "debug-console-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            Directory.SetCurrentDirectory(Root);
            // A package shader found by its .meta guid, there before the allowed list is built.
            Asset(Shader.Find("ALVERIX/Fur"), "Assets/Shaders/Fur.shader", 16);
            File.WriteAllText("Assets/Shaders/Fur.shader.meta", $"fileFormatVersion: 2\nguid: {FurShaderGuid}\n");
            RuntimeHelpers.RunClassConstructor(typeof(DebugLogSystem).TypeHandle);
        }

        public static string Root { get; }

        public static LogManager Console
        {
            get { return DebugLogSystem.LogManager; }
        }

        /// <summary>
        /// Opens a new empty scene; the project settings are put where no check complains.
        /// </summary>
        public static void OpenScene()
        {
            Directory.SetCurrentDirectory(Root);
            EditorSceneManager.OpenScene("Assets/Scenes/Test.unity");
            PlayerSettings.colorSpace = ColorSpace.Linear;
            foreach (var tier in new[] { GraphicsTier.Tier1, GraphicsTier.Tier2, GraphicsTier.Tier3 })
            {
                EditorGraphicsSettings.SetTierSettings(BuildTargetGroup.Standalone, tier, new TierSettings { standardShaderQuality = ShaderQuality.Medium });
            }
            EditorUserBuildSettings.activeBuildTarget = BuildTarget.StandaloneWindows64;
            PlayerSettings.SetLightmapEncodingQualityForPlatformGroup(BuildTargetGroup.Standalone, LightmapEncodingQuality.Normal);
            LightmapSettings.lightmaps = new LightmapData[0];
            Lightmapping.lightingSettings = null;
            Application.unityVersion = "2022.3.22f1";
            EditorApplication.isCompiling = false;
            foreach (var key in new[] { "VKETCLOUD_CUSTOM_MODEL_TEXTURE", "VKETCLOUD_CUSTOM_VRM_FILES", "VKETCLOUD_CUSTOM_PARTICLE_FILES" })
            {
                PlayerPrefs.SetInt(key, 0);
            }
            if (Directory.Exists("release"))
            {
                Directory.Delete("release", true);
            }
        }

        /// <summary>
        /// Runs every scene check as the menu does and returns the console's entries.
        /// </summary>
        public static List<LogEntry> Check()
        {
            DebugLogSystem.CheckForErrors();
            return Console.Logs;
        }

        /// <summary>
        /// The entries of the last check whose message is the text of that key.
        /// </summary>
        public static List<LogEntry> Entries(string messageKey)
        {
            return Console.Logs.Where(entry => entry.Message == TranslationDatabase.GetTranslation(messageKey)).ToList();
        }

        public static string T(string key)
        {
            return TranslationDatabase.GetTranslation(key);
        }

        /// <summary>
        /// The single entry with that message key, checked for its type, group, hint and object;
        /// entries made with the stack-trace constructors carry their hint there.
        /// </summary>
        public static LogEntry Single(string messageKey, LogType type, LogGroup group, string hint, UnityEngine.Object errorObject = null)
        {
            var entry = Assert.Single(Entries(messageKey));
            Assert.Equal((type, group, hint), (entry.LogType, entry.LogGroup, entry.Hint ?? entry.StackTrace));
            Assert.Same(errorObject, entry.ErrorObject);
            return entry;
        }

        public static GameObject Object(string name, GameObject parent = null)
        {
            var gameObject = new GameObject(name);
            if (parent != null)
            {
                gameObject.transform.SetParent(parent.transform);
            }
            return gameObject;
        }

        /// <summary>
        /// Writes a file of that many bytes and registers the asset at its path.
        /// </summary>
        public static T Asset<T>(T asset, string path, long size) where T : UnityEngine.Object
        {
            WriteFile(path, size);
            AssetDatabase.CreateAsset(asset, path);
            return asset;
        }

        public static void WriteFile(string path, long size)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (var file = File.Create(path))
            {
                file.SetLength(size);
            }
        }

        public static Texture2D Texture(string path, long size = 1024, int width = 64, TextureFormat format = TextureFormat.RGBA32)
        {
            return Asset(new Texture2D(width, width, format, false), path, size);
        }

        public static Mesh Mesh(int triangles)
        {
            return new Mesh { triangles = new int[triangles * 3] };
        }

        /// <summary>
        /// An object with a mesh drawn by a Standard material.
        /// </summary>
        public static GameObject Cube(string name, GameObject parent = null, Material material = null)
        {
            var cube = Object(name, parent);
            cube.AddComponent<MeshFilter>().sharedMesh = Mesh(12);
            var renderer = cube.AddComponent<MeshRenderer>();
            renderer.sharedMaterials = new[] { material ?? new Material(Shader.Find("Standard")) };
            renderer.reflectionProbeUsage = ReflectionProbeUsage.Simple;
            return cube;
        }
    }
}

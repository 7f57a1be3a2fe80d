/*
 * Builds a sample world in a project folder, runs the debug console's scene checks on it and
 * prints every console entry, the per-type and per-group counts and a list of scene size figures.
 * Main first forces the static constructors of all [InitializeOnLoad] types so that DebugLogSystem
 * creates its LogManager and subscribes it to the log, update and scene-opened events. Only then
 * are the scene opened and the world built, so the checks see the new objects. BuildWorld backs
 * each asset with a zero-filled file of a chosen size, so the printed figures can be traced to
 * those sizes.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using ALVERIX.VketCloudSDK.Builder;
using ALVERIX.VketCloudSDK.Builder.Components;
using ALVERIX.VketCloudSDK.DebugLog;
using ALVERIX.VketCloudSDK.Exporter;
using UnityEditor;
using UnityEditor.SceneManagement;
using UnityEngine;
using UnityEngine.Video;

namespace ALVERIX.VketCloudSDK.Example
{
    /// <summary>
    /// Plays the editor's part: opens a project folder, loads the SDK, builds a small world with
    /// real files, checks it for errors and prints the console and the scene's size figures.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The first argument is made absolute; without one a fresh temp folder is named
            // "debug-console-" plus a 32-digit hex GUID ("N" format drops the hyphens).
            var project = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(Path.GetTempPath(), "debug-console-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(project);
            // Every relative path used later, such as "Assets/..." in WriteFile and the asset
            // registry, resolves inside this folder.
            Directory.SetCurrentDirectory(project);
            Console.WriteLine($"Project folder: {project}");

            foreach (var type in TypeCache.GetTypesWithAttribute(typeof(InitializeOnLoadAttribute)))
            {
                // RunClassConstructor runs a static constructor at most once, so a type already
                // initialized is not set up twice.
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }

            // LogManager.ClearLogs is already subscribed to sceneOpened here, so opening the scene
            // starts with an empty console.
            EditorSceneManager.OpenScene("Assets/Scenes/Main.unity");
            BuildWorld();

            // Known logs are cleared and every check runs again on the built world; captured
            // console messages stay.
            DebugLogSystem.CheckForErrors();
            var manager = DebugLogSystem.LogManager;
            Console.WriteLine();
            Console.WriteLine("Console:");
            foreach (var entry in manager.Logs)
            {
                // ErrorObjects may be null, so it falls back to an empty sequence; Unity's
                // overloaded != also drops destroyed objects along with unset ones.
                var objects = new[] { entry.ErrorObject, entry.ErrorObject2 }.Concat(entry.ErrorObjects ?? Enumerable.Empty<UnityEngine.Object>())
                    .Where(o => o != null).Select(o => o.name);
                Console.WriteLine($"{entry.LogType} [{entry.LogGroup}] {entry.Message}");
                // Entries made with the stack-trace constructors carry their hint there.
                var hint = entry.Hint ?? (entry.LogGroup == LogGroup.Unknown ? null : entry.StackTrace);
                // Newlines become " / " so that each hint prints on one line; a null hint prints
                // nothing after "hint:".
                Console.WriteLine($"    hint: {hint?.Replace("\n", " / ")}");
                Console.WriteLine($"    objects: {string.Join(", ", objects)}");
                Console.WriteLine($"    link: {entry.Hyperlink}");
            }
            Console.WriteLine($"Counts: all {manager.AllLogCount}, log {manager.LogCount}, warning {manager.WarningCount}, error {manager.ErrorCount}");
            Console.WriteLine($"Groups: unity option {manager.UnityOptionCount}, essential objects {manager.EssentialObjectsCount}, video {manager.VideoCount}, UI {manager.UiRenderingCount}, mesh renderer {manager.MeshRendererCount}, mesh collider {manager.MeshColliderCount}, lighting map {manager.LightingMapCount}, transform {manager.TransformCount}, FBX {manager.FbxCount}, texture {manager.TextureCount}, unknown {manager.UnknownCount}");

            // Find returns null and GetComponent would then throw if no active object is named
            // "Cube"; BuildWorld gives it exactly one material.
            var cube = GameObject.Find("Cube").GetComponent<MeshRenderer>().sharedMaterials[0];
            // Each figure is a lambda, so no size call runs until the list is evaluated below, in
            // this order.
            var figures = new (string, Func<object>)[]
            {
                ("Project folder size (MB)", () => SceneSizeReader.GetTotalAssetSize()),
                ("Project folder size (bytes)", () => SceneSizeReader.CalcFolderSize(project)),
                ("Assets folder size (bytes)", () => SceneSizeReader.GetDirectrySize(new DirectoryInfo("Assets"))),
                ("Scene memory (MB)", () => SceneSizeReader.GetTotalSceneMemorySize()),
                ("Cube texture path", () => SceneSizeReader.GetFullPath(cube.mainTexture)),
                ("Cube texture file (bytes)", () => SceneSizeReader.GetFileSize(cube.mainTexture)),
                ("Cube normal map file (bytes)", () => SceneSizeReader.GetTextureMemory(cube, "_BumpMap")),
                ("Scene textures (MB)", () => SceneSizeReader.GetTextureSize()),
                ("Triangles", () => SceneSizeReader.GetTotalTriangles()),
                ("HEOObject files by file mode (MB)", () => SceneSizeReader.GetSumOfHEOObjectFileSize()),
                ("HRM (MB)", () => SceneSizeReader.GetHrmFileSize()),
                ("GLB (MB)", () => SceneSizeReader.GetGlbFileSize()),
                ("VRM (MB)", () => SceneSizeReader.GetVrmFileSize()),
                ("HEO (MB)", () => SceneSizeReader.GetHeoFileSize()),
                ("All 3D models (MB)", () => SceneSizeReader.GetAll3DModelFileSize()),
                ("HEOObject heoOrVrm files (MB)", () => SceneSizeReader.GetHEOObjectFileSize(o => o.heoOrVrm, "HEO")),
                ("World GLB files (MB)", () => SceneSizeReader.GetWorldObjectFileSize(o => o.glb, "GLB")),
                ("World 3D models (MB)", () => SceneSizeReader.GetWorldObjectAll3DModelFileSize()),
                ("World field HEO files (MB)", () => SceneSizeReader.GetWorldObjectHeoFilenameOnlySize()),
                ("World max PNG resolution", () => SceneSizeReader.GetWorldObjectMaxPngTextureResolution()),
                ("World PNG textures (MB)", () => SceneSizeReader.GetWorldObjectPngTextureSize()),
                ("World audio (MB)", () => SceneSizeReader.GetWorldObjectAudioFileSize()),
                ("World largest video (MB)", () => SceneSizeReader.GetWorldObjectMaxVideoFileSize()),
                ("World videos (MB)", () => SceneSizeReader.GetWorldObjectTotalVideoFileSize()),
                ("World total (MB)", () => SceneSizeReader.GetWorldObjectTotalFileSize()),
                ("Avatar HRM (MB)", () => SceneSizeReader.GetAvatarsHrmFileSize()),
                ("Avatar HEM (MB)", () => SceneSizeReader.GetAvatarSettingHemFileSize()),
            };
            // ToList runs every call before anything is printed, so an exception from any figure
            // stops the whole size listing.
            var results = figures.Select(figure => (figure.Item1, figure.Item2())).ToList();
            Console.WriteLine();
            Console.WriteLine("Scene size:");
            foreach (var (name, value) in results)
            {
                Console.WriteLine($"{name}: {value}");
            }
        }

        /// <summary>
        /// A World with a field holding a textured cube, a model, a sound and a video, the
        /// settings objects, an avatar, and a release folder that misses a project file.
        /// </summary>
        private static void BuildWorld()
        {
            var world = new GameObject("World");
            var field = Child("Field", world);
            // The field stores a plain path, not an asset; the file behind it is written next with
            // 1536 * 1024 = 1,572,864 bytes.
            field.AddComponent<HEOField>().field.filename = "Assets/Field/field.heo";
            WriteFile("Assets/Field/field.heo", 1536 * 1024);

            var cube = Child("Cube", field);
            // Thirty-six indices make 12 triangles, all pointing at vertex 0.
            cube.AddComponent<MeshFilter>().sharedMesh = new Mesh { triangles = new int[36] };
            var material = new Material(Shader.Find("Standard"));
            // The texture is registered at brick.png with a 393,216-byte file, and as a texture it
            // also gets a TextureImporter; the normal map's file is 98,304 bytes.
            material.mainTexture = Asset(new Texture2D(512, 512, UnityEngine.TextureFormat.RGBA32, false), "Assets/Textures/brick.png", 384 * 1024);
            material.SetTexture("_BumpMap", Asset(new Texture2D(256, 256, UnityEngine.TextureFormat.RGBA32, false), "Assets/Textures/brick_normal.png", 96 * 1024));
            cube.AddComponent<MeshRenderer>().sharedMaterials = new[] { material };

            var statue = Child("Statue", world).AddComponent<HEOObject>();
            // fileMode is HEO, so heoOrVrm (2 MiB) is the mode's file, while the GLB (1 MiB) and
            // the HRM path (512 KiB) are set as well.
            statue.fileMode = FileModeType.HEO;
            statue.heoOrVrm = Asset(new UnityEngine.Object(), "Assets/Models/statue.heo", 2 * 1024 * 1024);
            statue.glb = Asset(new UnityEngine.Object(), "Assets/Models/statue.glb", 1024 * 1024);
            statue.@object.filename_png = "Assets/Models/statue.hrm";
            WriteFile("Assets/Models/statue.hrm", 512 * 1024);

            var audio = Child("Music", world).AddComponent<HEOAudio>();
            audio.audioClip = Asset(new AudioClip(), "Assets/Audio/bgm.mp3", 768 * 1024);
            var video = Child("Screen", world).AddComponent<HEOVideoTrigger>();
            // The clip is 90 seconds long with a 3,145,728-byte file, below DebugLogSetting's
            // 300-second and 100 MB limits.
            video.videoClip = Asset(new VideoClip { length = 90 }, "Assets/Video/intro.mp4", 3 * 1024 * 1024);

            new GameObject("World Settings").AddComponent<VketCloudSetting>();
            // Asset first writes an empty file; the next line overwrites it with the script's text
            // in UTF-8 without a byte-order mark.
            var script = Asset(new TextAsset("component Main { }"), "Assets/Scripts/main.hs", 0);
            File.WriteAllText("Assets/Scripts/main.hs", script.text, new UTF8Encoding(false));
            new GameObject("Base").AddComponent<BaseSetting>().heoScripts.Add(script);
            new GameObject("Player").AddComponent<PlayerSetting>();
            new GameObject("Despawn Height").AddComponent<DespawnHeightSetting>();
            // This avatar goes into AvatarSetting, not into VketCloudSetting's AvatarFieldSetting;
            // its HRM file is 655,360 bytes and its emotion file 65,536 bytes.
            var avatar = new AvatarFile { id = "guide", filename_png = "Assets/Avatars/guide.hrm" };
            WriteFile("Assets/Avatars/guide.hrm", 640 * 1024);
            avatar.emotions.Add(new EmotionBlock { hem = Asset(new UnityEngine.Object(), "Assets/Avatars/smile.hem", 64 * 1024) });
            new GameObject("Avatars").AddComponent<AvatarSetting>().avatars.Add(avatar);

            // The file is written under the package's PackageResources/project folder, the path
            // that ProjectPathConfig returns.
            WriteFile("Packages/com.alverix.vketcloudsdk/PackageResources/project/index.html", 256 * 1024);
            // The release folder is created empty, so it holds no copy of index.html.
            Directory.CreateDirectory(Pipeline.PathManager.GetReleaseFolderPath);
        }

        private static GameObject Child(string name, GameObject parent)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        private static T Asset<T>(T asset, string path, int size) where T : UnityEngine.Object
        {
            // The file is written before registration, so it exists on disk once the asset has a
            // path; CreateAsset also names the object after the file name without its extension.
            WriteFile(path, size);
            AssetDatabase.CreateAsset(asset, path);
            return asset;
        }

        private static void WriteFile(string path, int size)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The file is filled with zero bytes, so its length equals size, and any existing file
            // at the path is replaced.
            File.WriteAllBytes(path, new byte[size]);
        }
    }
}

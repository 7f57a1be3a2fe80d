// Stand-in of the Unity editor API for running the SDK outside Unity: the asset database,
// importers and shader lookups. Asset files are the caller's; paths are project-relative.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    /// <summary>
    /// Maps assets to their project-relative paths.
    /// </summary>
    public static class AssetDatabase
    {
        private static readonly Dictionary<Object, string> paths = new Dictionary<Object, string>();
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, AssetImporter> importers = new Dictionary<string, AssetImporter>();

        /// <summary>
        /// Registers the object at the path; a texture gets its own TextureImporter.
        /// </summary>
        public static void CreateAsset(Object asset, string path)
        {
            paths[asset] = path;
            assets[path] = asset;
            asset.name = Path.GetFileNameWithoutExtension(path);
            if (asset is Texture)
            {
                importers[path] = new TextureImporter();
            }
        }

        public static string GetAssetPath(Object assetObject)
        {
            return assetObject != null && paths.TryGetValue(assetObject, out var path) ? path : "";
        }

        public static T LoadAssetAtPath<T>(string assetPath) where T : Object
        {
            return assetPath != null && assets.TryGetValue(assetPath, out var asset) ? asset as T : null;
        }

        /// <summary>
        /// Reads the "guid:" line of the .meta files under Assets/ and Packages/.
        /// </summary>
        public static string GUIDToAssetPath(string guid)
        {
            foreach (var root in new[] { "Assets", "Packages" }.Where(Directory.Exists))
            {
                foreach (var meta in Directory.EnumerateFiles(root, "*.meta", SearchOption.AllDirectories))
                {
                    if (File.ReadLines(meta).Any(line => line.Trim() == "guid: " + guid))
                    {
                        return meta.Substring(0, meta.Length - ".meta".Length).Replace('\\', '/');
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// For the active scene's path: the assets that its components and their materials
        /// reference.
        /// </summary>
        public static string[] GetDependencies(string pathName, bool recursive)
        {
            var scene = SceneManager.GetActiveScene();
            var found = new List<string>();
            if (string.IsNullOrEmpty(pathName) || pathName != scene.path)
            {
                return found.ToArray();
            }
            var visited = new HashSet<object>(ReferenceEqualityComparer.Instance);
            foreach (var component in scene.GetAllGameObjects().SelectMany(gameObject => gameObject.AllComponents))
            {
                CollectMembers(component, found, visited);
            }
            return found.Distinct().ToArray();
        }

        private static void CollectMembers(object owner, List<string> found, HashSet<object> visited)
        {
            var type = owner.GetType();
            var values = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(field => field.GetValue(owner))
                .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(property => property.GetIndexParameters().Length == 0)
                    .Select(property => property.GetValue(owner)));
            foreach (var value in values)
            {
                Collect(value, found, visited);
            }
        }

        private static void Collect(object value, List<string> found, HashSet<object> visited)
        {
            if (value == null || value is string || value.GetType().IsValueType || !visited.Add(value))
            {
                return;
            }
            if (value is Object asset)
            {
                if (paths.TryGetValue(asset, out var path))
                {
                    found.Add(path);
                }
                if (asset is Material material)
                {
                    Collect(material.shader, found, visited);
                    foreach (var texture in material.Textures)
                    {
                        Collect(texture, found, visited);
                    }
                }
            }
            else if (value is IEnumerable items)
            {
                foreach (var item in items)
                {
                    Collect(item, found, visited);
                }
            }
            else if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                CollectMembers(value, found, visited);
            }
        }
    }

    /// <summary>
    /// Import settings of an asset.
    /// </summary>
    public class AssetImporter : Object
    {
        public static AssetImporter GetAtPath(string path)
        {
            return path != null && AssetDatabase.importers.TryGetValue(path, out var importer) ? importer : null;
        }
    }

    /// <summary>
    /// Import settings of a texture, with Unity's defaults.
    /// </summary>
    public class TextureImporter : AssetImporter
    {
        private readonly TextureImporterPlatformSettings defaultSettings = new TextureImporterPlatformSettings();
        private readonly Dictionary<string, TextureImporterPlatformSettings> platformSettings = new Dictionary<string, TextureImporterPlatformSettings>();

        public TextureImporterCompression textureCompression { get; set; } = TextureImporterCompression.Compressed;

        public bool crunchedCompression { get; set; }

        public TextureImporterPlatformSettings GetDefaultPlatformTextureSettings()
        {
            return defaultSettings;
        }

        /// <summary>
        /// The settings of one platform; not overridden until the host says so.
        /// </summary>
        public TextureImporterPlatformSettings GetPlatformTextureSettings(string platform)
        {
            if (!platformSettings.TryGetValue(platform, out var settings))
            {
                settings = new TextureImporterPlatformSettings();
                platformSettings.Add(platform, settings);
            }
            return settings;
        }
    }

    /// <summary>
    /// Texture settings of one platform.
    /// </summary>
    public class TextureImporterPlatformSettings
    {
        public bool overridden { get; set; }

        public TextureImporterFormat format { get; set; } = TextureImporterFormat.Automatic;
    }

    /// <summary>
    /// Texture import formats.
    /// </summary>
    public enum TextureImporterFormat
    {
        Automatic = -1,
        RGB24 = 3,
        RGBA32 = 4,
        DXT5 = 12,
        ETC2_RGBA8 = 47,
    }

    /// <summary>
    /// Texture compression levels.
    /// </summary>
    public enum TextureImporterCompression
    {
        Uncompressed,
        Compressed,
        CompressedHQ,
        CompressedLQ,
    }

    /// <summary>
    /// Lists the texture properties a shader declares.
    /// </summary>
    public static class ShaderUtil
    {
        /// <summary>
        /// Kinds of shader property; the stand-in declares textures only.
        /// </summary>
        public enum ShaderPropertyType
        {
            Color,
            Vector,
            Float,
            Range,
            TexEnv,
        }

        public static int GetPropertyCount(Shader s)
        {
            return s.properties.Count;
        }

        public static ShaderPropertyType GetPropertyType(Shader s, int propertyIdx)
        {
            return ShaderPropertyType.TexEnv;
        }

        public static string GetPropertyName(Shader s, int propertyIdx)
        {
            return s.properties[propertyIdx];
        }
    }

    /// <summary>
    /// A parsed "GlobalObjectId_V1-type-guid-fileid-prefab" string.
    /// </summary>
    public struct GlobalObjectId
    {
        private const string BuiltinGuid = "0000000000000000f000000000000000";

        private static readonly Dictionary<ulong, string> builtinShaders = new Dictionary<ulong, string>
        {
            { 46, "Standard" },
            { 45, "Standard (Specular setup)" },
            { 47, "Autodesk Interactive" },
            { 10752, "Unlit/Texture" },
            { 10755, "Unlit/Color" },
            { 10750, "Unlit/Transparent" },
            { 10751, "Unlit/Transparent Cutout" },
            { 10708, "Mobile/Unlit (Supports Lightmap)" },
        };

        private string assetGuid;
        private ulong targetObjectId;

        public static bool TryParse(string stringValue, out GlobalObjectId id)
        {
            id = default;
            var parts = stringValue?.Split('-');
            if (parts == null || parts.Length != 5 || parts[0] != "GlobalObjectId_V1" || !ulong.TryParse(parts[3], out var fileId))
            {
                return false;
            }
            id.assetGuid = parts[2];
            id.targetObjectId = fileId;
            return true;
        }

        /// <summary>
        /// The built-in shader with that file id, or the asset whose .meta names the guid.
        /// </summary>
        public static Object GlobalObjectIdentifierToObjectSlow(GlobalObjectId id)
        {
            if (id.assetGuid == BuiltinGuid)
            {
                return builtinShaders.TryGetValue(id.targetObjectId, out var name) ? Shader.Find(name) : null;
            }
            return string.IsNullOrEmpty(id.assetGuid) ? null : AssetDatabase.LoadAssetAtPath<Object>(AssetDatabase.GUIDToAssetPath(id.assetGuid));
        }
    }
}

namespace UnityEditor.PackageManager
{
    /// <summary>
    /// A package of the project: embedded in Packages/, or kept in Library/PackageCache/ as
    /// name@version.
    /// </summary>
    public sealed class PackageInfo
    {
        public string assetPath { get; private set; }

        public string resolvedPath { get; private set; }

        /// <summary>
        /// The package that holds the asset path, or null when no folder of it is found.
        /// </summary>
        public static PackageInfo FindForAssetPath(string assetPath)
        {
            var parts = assetPath.Split('/');
            if (parts.Length < 2 || parts[0] != "Packages")
            {
                return null;
            }
            var embedded = "Packages/" + parts[1];
            var folder = Directory.Exists(embedded) ? embedded
                : Directory.Exists("Library/PackageCache") ? Directory.GetDirectories("Library/PackageCache", parts[1] + "@*").FirstOrDefault() : null;
            return folder == null ? null : new PackageInfo { assetPath = embedded, resolvedPath = Path.GetFullPath(folder) };
        }
    }
}

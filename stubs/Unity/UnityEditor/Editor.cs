// Stand-in of the Unity editor API for running the SDK outside Unity: editor events, attributes,
// the type cache and project settings as plain values that the host sets.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

namespace UnityEditor
{
    /// <summary>
    /// Runs a class's static constructor when the editor loads.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class InitializeOnLoadAttribute : Attribute
    {
    }

    /// <summary>
    /// Adds a static method to the editor's menu.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MenuItem : Attribute
    {
        public MenuItem(string itemName)
        {
        }
    }

    /// <summary>
    /// The editor's update loop and compile state.
    /// </summary>
    public static class EditorApplication
    {
        public delegate void CallbackFunction();

        /// <summary>
        /// Called on each editor tick; the host calls it.
        /// </summary>
        public static CallbackFunction update;

        public static bool isCompiling { get; set; }
    }

    /// <summary>
    /// Finds types in the loaded assemblies.
    /// </summary>
    public static class TypeCache
    {
        /// <summary>
        /// A read-only list of types.
        /// </summary>
        public sealed class TypeCollection : ReadOnlyCollection<Type>
        {
            internal TypeCollection(IList<Type> types) : base(types)
            {
            }
        }

        public static TypeCollection GetTypesWithAttribute(Type attrType)
        {
            var types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes)
                .Where(type => type.IsDefined(attrType, false));
            return new TypeCollection(types.ToList());
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(type => type != null);
            }
        }
    }

    /// <summary>
    /// One shared instance of a settings object.
    /// </summary>
    public class ScriptableSingleton<T> : ScriptableObject where T : ScriptableObject
    {
        private static T singleton;

        public static T instance
        {
            get { return singleton ??= (T)Activator.CreateInstance(typeof(T), true); }
        }
    }

    /// <summary>
    /// Build target groups.
    /// </summary>
    public enum BuildTargetGroup
    {
        Standalone = 1,
        Android = 7,
    }

    /// <summary>
    /// Build targets.
    /// </summary>
    public enum BuildTarget
    {
        StandaloneOSX = 2,
        StandaloneWindows = 5,
        Android = 13,
        StandaloneWindows64 = 19,
    }

    /// <summary>
    /// The active build target.
    /// </summary>
    public static class EditorUserBuildSettings
    {
        public static BuildTarget activeBuildTarget { get; set; } = BuildTarget.StandaloneWindows64;
    }

    /// <summary>
    /// Lightmap encoding qualities.
    /// </summary>
    public enum LightmapEncodingQuality
    {
        Low,
        Normal,
        High,
    }

    /// <summary>
    /// Project player settings.
    /// </summary>
    public static class PlayerSettings
    {
        private static readonly Dictionary<BuildTargetGroup, LightmapEncodingQuality> lightmapEncodings = new Dictionary<BuildTargetGroup, LightmapEncodingQuality>();

        public static ColorSpace colorSpace { get; set; } = ColorSpace.Gamma;

        /// <summary>
        /// Non-public in Unity too; callers find it by reflection.
        /// </summary>
        internal static LightmapEncodingQuality GetLightmapEncodingQualityForPlatformGroup(BuildTargetGroup platformGroup)
        {
            return lightmapEncodings.TryGetValue(platformGroup, out var quality) ? quality : LightmapEncodingQuality.Normal;
        }

        /// <summary>
        /// The host's way to set a group's encoding.
        /// </summary>
        public static void SetLightmapEncodingQualityForPlatformGroup(BuildTargetGroup platformGroup, LightmapEncodingQuality encodingQuality)
        {
            lightmapEncodings[platformGroup] = encodingQuality;
        }
    }

    /// <summary>
    /// The lighting settings of the open scene, or none.
    /// </summary>
    public static class Lightmapping
    {
        public static LightingSettings lightingSettings { get; set; }

        public static bool TryGetLightingSettings(out LightingSettings settings)
        {
            settings = lightingSettings;
            return settings != null;
        }
    }
}

namespace UnityEditor.SceneManagement
{
    /// <summary>
    /// How a scene is opened.
    /// </summary>
    public enum OpenSceneMode
    {
        Single,
        Additive,
        AdditiveWithoutLoading,
    }

    /// <summary>
    /// Opens scenes in the editor.
    /// </summary>
    public static class EditorSceneManager
    {
        public delegate void SceneOpenedCallback(Scene scene, OpenSceneMode mode);

        public static event SceneOpenedCallback sceneOpened;

        /// <summary>
        /// Makes a new empty active scene with that path; the caller builds its objects.
        /// </summary>
        public static Scene OpenScene(string scenePath, OpenSceneMode mode = OpenSceneMode.Single)
        {
            var scene = new Scene(scenePath);
            SceneManager.SetActiveScene(scene);
            sceneOpened?.Invoke(scene, mode);
            return scene;
        }
    }
}

namespace UnityEditor.Rendering
{
    /// <summary>
    /// Graphics settings of one tier.
    /// </summary>
    public struct TierSettings
    {
        public ShaderQuality standardShaderQuality;
    }

    /// <summary>
    /// Graphics tier settings per build target group, High quality by default.
    /// </summary>
    public static class EditorGraphicsSettings
    {
        private static readonly Dictionary<(BuildTargetGroup, GraphicsTier), TierSettings> tiers = new Dictionary<(BuildTargetGroup, GraphicsTier), TierSettings>();

        public static TierSettings GetTierSettings(BuildTargetGroup target, GraphicsTier tier)
        {
            return tiers.TryGetValue((target, tier), out var settings) ? settings : new TierSettings { standardShaderQuality = ShaderQuality.High };
        }

        public static void SetTierSettings(BuildTargetGroup target, GraphicsTier tier, TierSettings settings)
        {
            tiers[(target, tier)] = settings;
        }
    }
}

namespace UnityEditor.ProjectWindowCallback
{
    /// <summary>
    /// Action run when a new asset is named in the project window.
    /// </summary>
    public abstract class EndNameEditAction : ScriptableObject
    {
    }
}

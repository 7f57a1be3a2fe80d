/*
 * Holds the shader lists used by the shader check, as static lists of Shader objects built once
 * when the class is first used. Entries are resolved in three ways: by name through Shader.Find,
 * by asset GUID through AssetDatabase, and by GlobalObjectId string through
 * GetShaderWithGlobalObjectId. A shader that cannot be resolved leaves a null entry, so each list
 * keeps its fixed count. The lists are not rebuilt, so a shader imported after they are built is
 * not picked up until the class is loaded again.
 */
using System.Collections.Generic;
using ALVERIX.VketCloudSDK.DebugLog;
using ALVERIX.VketCloudSDK.Core;

using UnityEngine;
using UnityEditor;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    public static class ShaderDebugLogHelper
    {
        /// <summary>
        /// Shader names. ALLOW_SHADERS repeats them as string literals instead of using these
        /// constants, so editing a constant does not change what is allowed.
        /// </summary>
        public const string STANDARD_SHADER = "Standard";
        public const string STANDARD_SPECULAR_SETUP = "Standard (Specular setup)";
        public const string AUTODESK_INTERACTIVE = "Autodesk Interactive";
        public const string UNLIT_TEXTURE = "Unlit/Texture";

        public const string UNLIT_COLOR = "Unlit/Color";

        public const string UNLIT_TRANSPARENT = "Unlit/Transparent";

        public const string UNLIT_TRANSPARENT_CUTOUT = "Unlit/Transparent Cutout";

        public const string MOBILE_UNLIT = "Mobile/Unlit (Supports Lightmap)";

        public const string MTOON = "VRM/MToon";

        public const string MTOON10 = "VRM10/MToon10";
        
        /// <summary>
        /// Asset GUIDs resolved through AssetDatabase. The first five feed both ALLOW_SHADERS and
        /// ALVERIX_SHADER; the two MToon GUIDs feed only ALVERIX_SHADER.
        /// </summary>
        public const string ALVERIX_FUR_GUID = "cfb6ad51bd708944bac2a20388208861";
        public const string ALVERIX_VKETCHANDOUBLESIDED_GUID = "d506e236d6ae79941b905e1c25feee19";
        public const string ALVERIX_VKETCHANDOUBLESIDED_CUTOFF_GUID = "cf353d3dcd1faaa4b9f4967bc1f8774a";
        public const string ALVERIX_VKETCHANDOUBLESIDED_TRANSPARENT_GUID = "5a5a0905256fd6f4a8cd1dfd94923923";
        
        public const string ALVERIX_VKETCHANUNLIT_GUID = "9101136ea2bf99b44b856a80477610ba";

        public const string MTOON_SHADER_GUID = "1a97144e4ad27a04aafd70f7b915cedb";
        public const string MTOON10_SHADER_GUID = "e0edbf68d81d1f340ae8b110086b7063";
        
        /// <summary>
        /// Standard
        /// </summary>
        public const string STANDARD_SHADER_GLOBAL_OBJECT_ID = "GlobalObjectId_V1-4-0000000000000000f000000000000000-46-0";
        
        /// <summary>
        /// Standard (Specular setup)
        /// </summary>
        public const string STANDARD_SPECULAR_SETUP_GLOBAL_OBJECT_ID = "GlobalObjectId_V1-4-0000000000000000f000000000000000-45-0";
        
        /// <summary>
        /// Autodesk Interactive
        /// </summary>
        public const string AUTODESK_INTERACTIVE_SETUP_GLOBAL_OBJECT_ID = "GlobalObjectId_V1-4-0000000000000000f000000000000000-47-0";
        
        /// <summary>
        /// Unlit/Texture
        /// </summary>
        public const string UNLIT_TEXTURE_SETUP_GLOBAL_OBJECT_ID = "GlobalObjectId_V1-4-0000000000000000f000000000000000-10752-0";
        
        /// <summary>
        /// Unlit/Color
        /// </summary>
        public const string UNLIT_COLOR_GLOBAL_OBJECT_ID = "GlobalObjectId_V1-4-0000000000000000f000000000000000-10755-0";
        
        /// <summary>
        /// Unlit/Transparent
        /// </summary>
        public const string UNLIT_TRANSPARENT_SETUP_GLOBAL_OBJECT_ID = "GlobalObjectId_V1-4-0000000000000000f000000000000000-10750-0";
        
        /// <summary>
        /// Unlit/Transparent Cutout
        /// </summary>
        public const string UNLIT_TRANSPARENT_CUTOUT_SETUP_GLOBAL_OBJECT_ID = "GlobalObjectId_V1-4-0000000000000000f000000000000000-10751-0";
        
        /// <summary>
        /// Mobile/Unlit (Supports Lightmap)
        /// </summary>
        public const string MOBILE_UNLIT_SETUP_GLOBAL_OBJECT_ID = "GlobalObjectId_V1-4-0000000000000000f000000000000000-10708-0";
        
        
        /// <summary>
        /// Parses the id string into a GlobalObjectId and resolves it to an object with the slow
        /// lookup. The result is cast with as, so an object that is not a Shader gives null.
        /// </summary>
        private static Shader GetShaderWithGlobalObjectId(string id)
        {
            UnityEditor.GlobalObjectId.TryParse(id , out var globalObjectId);
            return GlobalObjectId.GlobalObjectIdentifierToObjectSlow(globalObjectId) as Shader;
        }
        
        /// <summary>
        /// ShaderDebugLog scans this list for every material. MToon and MToon10 are found here by
        /// name, while ALVERIX_SHADER finds them by GUID. Entries that fail to resolve stay in the
        /// list as null.
        /// </summary>
        public static List<Shader> ALLOW_SHADERS = new List<Shader>()
        {
            Shader.Find("Standard"),
            Shader.Find("Standard (Specular setup)"),
            Shader.Find("Autodesk Interactive"),
            Shader.Find("Unlit/Texture"),
            Shader.Find("Unlit/Color"),
            Shader.Find("Unlit/Transparent"),
            Shader.Find("Unlit/Transparent Cutout"),
            Shader.Find("Mobile/Unlit (Supports Lightmap)"),
            Shader.Find("VRM/MToon"),
            Shader.Find("VRM10/MToon10"),
            AssetDatabase.LoadAssetAtPath<Shader>(AssetDatabase.GUIDToAssetPath(ALVERIX_FUR_GUID)),
            AssetDatabase.LoadAssetAtPath<Shader>(AssetDatabase.GUIDToAssetPath(ALVERIX_VKETCHANDOUBLESIDED_GUID)),
            AssetDatabase.LoadAssetAtPath<Shader>(AssetDatabase.GUIDToAssetPath(ALVERIX_VKETCHANDOUBLESIDED_CUTOFF_GUID)),
            AssetDatabase.LoadAssetAtPath<Shader>(AssetDatabase.GUIDToAssetPath(ALVERIX_VKETCHANDOUBLESIDED_TRANSPARENT_GUID)),
            AssetDatabase.LoadAssetAtPath<Shader>(AssetDatabase.GUIDToAssetPath(ALVERIX_VKETCHANUNLIT_GUID))
        };
        
        /// <summary>
        /// The eight Standard, Autodesk Interactive, Unlit and Mobile shaders, resolved by
        /// GlobalObjectId instead of by name. Static initializers run in textual order, but these
        /// ids are constants, so their values are in place however the fields are ordered.
        /// </summary>
        public static List<Shader> BUILD_IN_SHADER = new List<Shader>()
        {
            GetShaderWithGlobalObjectId(STANDARD_SHADER_GLOBAL_OBJECT_ID),
            GetShaderWithGlobalObjectId(STANDARD_SPECULAR_SETUP_GLOBAL_OBJECT_ID),
            GetShaderWithGlobalObjectId(AUTODESK_INTERACTIVE_SETUP_GLOBAL_OBJECT_ID),
            GetShaderWithGlobalObjectId(UNLIT_TEXTURE_SETUP_GLOBAL_OBJECT_ID),
            GetShaderWithGlobalObjectId(UNLIT_COLOR_GLOBAL_OBJECT_ID),
            GetShaderWithGlobalObjectId(UNLIT_TRANSPARENT_SETUP_GLOBAL_OBJECT_ID),
            GetShaderWithGlobalObjectId(UNLIT_TRANSPARENT_CUTOUT_SETUP_GLOBAL_OBJECT_ID),
            GetShaderWithGlobalObjectId(MOBILE_UNLIT_SETUP_GLOBAL_OBJECT_ID)
        };
        
        /// <summary>
        /// The five GUID-based shaders from ALLOW_SHADERS plus both MToon shaders, each loaded by
        /// GUID. It holds none of the name-based built-in shaders.
        /// </summary>
        public static List<Shader> ALVERIX_SHADER = new List<Shader>()
        {
            AssetDatabase.LoadAssetAtPath<Shader>(AssetDatabase.GUIDToAssetPath(ALVERIX_FUR_GUID)),
            AssetDatabase.LoadAssetAtPath<Shader>(AssetDatabase.GUIDToAssetPath(ALVERIX_VKETCHANDOUBLESIDED_GUID)),
            AssetDatabase.LoadAssetAtPath<Shader>(AssetDatabase.GUIDToAssetPath(ALVERIX_VKETCHANDOUBLESIDED_CUTOFF_GUID)),
            AssetDatabase.LoadAssetAtPath<Shader>(AssetDatabase.GUIDToAssetPath(ALVERIX_VKETCHANDOUBLESIDED_TRANSPARENT_GUID)),
            AssetDatabase.LoadAssetAtPath<Shader>(AssetDatabase.GUIDToAssetPath(ALVERIX_VKETCHANUNLIT_GUID)),
            AssetDatabase.LoadAssetAtPath<Shader>(AssetDatabase.GUIDToAssetPath(MTOON_SHADER_GUID)),
            AssetDatabase.LoadAssetAtPath<Shader>(AssetDatabase.GUIDToAssetPath(MTOON10_SHADER_GUID))
        };
    }
}

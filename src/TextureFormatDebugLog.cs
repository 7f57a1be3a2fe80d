/*
 * Walks the active scene's renderers and SDK components, collects the textures they reference, and
 * warns about unsupported formats, unsupported file extensions, crunched compression and a total
 * texture file size above the limit. OnVketCheckRun resets the shared results list and size table,
 * then feeds each texture to one of the two CheckTexture overloads. Those overloads read the asset
 * file's length, check its imported format and extension, and report whether it counts as a
 * lightmap. After all sources are visited, SceneTextureCheck sums the recorded sizes of textures
 * that are scene dependencies and adds one warning if the total in megabytes exceeds the
 * configured maximum.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using ALVERIX.VketCloudSDK.Core;
using ALVERIX.VketCloudSDK.Builder.Components;

namespace ALVERIX.VketCloudSDK.DebugLog {
    /// <summary>
    /// Checks the format, extension and total size of the textures used in the scene
    /// </summary>
    [SceneCheck]
    public class TextureFormatDebugLog : IKnownError {
        private enum ColorType {
            GrayImage = 0,
            RGB = 2,
            IndexRGB = 3,
            GrayAlpha = 4,
            RGBA = 6,
        }

        // 追加テクスチャプロパティリストを拡張可能に
        private static readonly List<string> textureProperties = new List<string>
        {
            "_MainTex",
            "_BaseColorMap",
            "_MetallicGlossMap",
            "_SpecGlossMap",
            "_MaskMap",
            "_BumpMap",
            "_NormalMap",
            "_ParallaxMap",
            "_HeightMap",
            "_OcclusionMap",
            "_DetailMask",
            "_DetailAlbedoMap",
            "_DetailNormalMap",
            "_EmissionMap",
            "_EmissiveColorMap",
            "_OutlineWidthTexture",
            "_ReceiveShadowTexture",
            "_RimTexture",
            "_ShadeTexture",
            "_ShadingGradeTexture",
            "_SphereAdd",
            "_UvAnimMaskTexture",
            "_NoiseTex"
        };

        /// <summary>
        /// Multiplier from bytes to megabytes (1 / 1048576), so 3,145,728 bytes becomes 3.0.
        /// </summary>
        public const double BYTE_TO_MB = 1d / 1048576d;

        /// <summary>
        /// Warnings gathered during one run. OnVketCheckRun replaces this list at its start, so the
        /// CheckTexture overloads must only be called after that reset.
        /// </summary>
        private List<LogEntry> results;
        /// <summary>
        /// File length in bytes for each texture, filled by ProcessTextureFile. Only the first
        /// length seen for a texture is kept, and SceneTextureCheck later sums these values.
        /// </summary>
        private Dictionary<Texture, long> tex2Length;

        /// <summary>
        /// Checks a texture reached through an SDK component, so an extension warning selects the
        /// texture itself when clicked. It returns IsLightMap's result, which some callers use to
        /// decide whether to also check an alternate texture.
        /// </summary>
        private  bool CheckTexture(Texture texture) {
            string path = AssetDatabase.GetAssetPath(texture);
            string extension = Path.GetExtension(path);

            // Size and format are checked first. With an empty asset path that step does nothing,
            // yet the empty extension still fails the extension check below.
            ProcessTextureFile(texture, path, results, tex2Length);
            CheckAndLogUnsupportedExtensions(texture, extension, results);
            return IsLightMap(texture, extension);
        }
    
        /// <summary>
        /// Runs the same checks as the texture-only overload, but an extension warning selects the
        /// renderer's GameObject, and both the extension and crunch warnings carry a hyperlink
        /// text.
        /// </summary>
        private bool CheckTexture(Texture texture, GameObject gameObject) {
            string path = AssetDatabase.GetAssetPath(texture);
            string extension = Path.GetExtension(path);

            ProcessTextureFile(texture, path, results, tex2Length);
            CheckAndLogUnsupportedExtensions(texture, extension, results, gameObject);
            return IsLightMap(texture, extension);
        }

        /// <summary>
        /// Called when DebugLogSystem.CheckForErrors is called.
        /// </summary>
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data) {
            // Fresh containers on each run, so results and sizes from an earlier run never carry
            // into this one.
            results = new List<LogEntry>();
            tex2Length = new Dictionary<Texture, long>();

            // Each MeshRenderer found is looked up again on its own GameObject. Objects named
            // Preview or PreviewObject, and objects tagged EditorOnly, are skipped.
            foreach (var root in DebugLogDataHelper.GetAllComponentsInScene<MeshRenderer>()) {
                MeshRenderer mr = root.GetComponent<MeshRenderer>();

                if (mr.gameObject.name=="Preview")
                    continue;
                if (mr.gameObject.name == "PreviewObject")
                    continue; 
                if (mr.gameObject.tag == "EditorOnly")
                    continue;

                // activeSelf tests only the object's own flag, so a renderer under an inactive
                // parent can still pass here.
                if (mr && mr.gameObject.activeSelf)
                {
                    foreach (var material in mr.sharedMaterials)
                    {
                        if (material != null)
                        {
                            // Only the property names in textureProperties are read. A texture
                            // bound to any other shader property is never checked.
                            foreach (string prop in textureProperties)
                            {
                                if (material.HasProperty(prop))
                                {
                                    // The cast turns non-2D textures such as cubemaps into null,
                                    // so they are skipped. A texture used by several materials or
                                    // renderers is checked, and may be logged, once for each use.
                                    Texture2D tex = material.GetTexture(prop) as Texture2D;
                                    if (tex != null)
                                    {
                                        CheckTexture(tex, mr.gameObject);
                                    }
                                }
                            }
                        }                        
                    }
                }
            }

            // Runs the same walk as the MeshRenderer loop, applied to skinned meshes and their
            // shared materials.
            foreach (var smr in DebugLogDataHelper.GetAllComponentsInScene<SkinnedMeshRenderer>()) {
                SkinnedMeshRenderer sk = smr.GetComponent<SkinnedMeshRenderer>();

                if (sk.gameObject.name=="Preview")
                    continue;
                if (sk.gameObject.name == "PreviewObject")
                    continue; 
                if (sk.gameObject.tag == "EditorOnly")
                    continue;
                if (sk && sk.gameObject.activeSelf)
                {
                    if (sk.gameObject.name == "Preview")
                        continue;
                    foreach (var material in sk.sharedMaterials)
                    {
                        if (material != null)
                        {
                            foreach (string prop in textureProperties)
                            {
                                if (material.HasProperty(prop))
                                {
                                    Texture2D tex = material.GetTexture(prop) as Texture2D;
                                    if (tex != null && tex)
                                    {
                                        CheckTexture(tex, sk.gameObject);
                                    }
                                }
                            }
                        }   
                    }
                }
            }

            // Checking for HEOPlane
            foreach (var hp in DebugLogDataHelper.GetAllComponentsInScene<ALVERIX.VketCloudSDK.Builder.Components.HEOPlane>()) {
                if (hp.gameObject.name=="Preview")
                    continue;
                if (hp.gameObject.name == "PreviewObject")
                    continue; 
                if (hp.gameObject.tag == "EditorOnly")
                    continue;
                HEOPlane heo = hp.GetComponent<HEOPlane>();
                if (heo && heo.gameObject.activeSelf) {
                    // The English texture is checked only when the Japanese one is missing, or
                    // when CheckTexture returned false for it because IsLightMap did not match.
                    if (!heo.textureInJP || !CheckTexture(heo.textureInJP)) {
                        if (heo.textureInEN) {
                            CheckTexture(heo.textureInEN);
                        }
                    }
                }
            }
            // Background textures have no alternate, so the return value of CheckTexture is
            // ignored.
            foreach (var hp in DebugLogDataHelper.GetAllComponentsInScene<ALVERIX.VketCloudSDK.Builder.Components.HEOBackgroundTexture>()) {
                if (hp.gameObject.name=="Preview")
                    continue;
                if (hp.gameObject.name == "PreviewObject")
                    continue; 
                if (hp.gameObject.tag == "EditorOnly")
                    continue;
                var heo = hp.GetComponent<HEOBackgroundTexture>();
                if (heo && heo.gameObject.activeSelf) {
                    if (heo.texture) {
                        CheckTexture(heo.texture);
                    }
                }
            }

            // Checking for Nameplate
            foreach (var hp in DebugLogDataHelper.GetAllComponentsInScene<ALVERIX.VketCloudSDK.Builder.Components.HEONameplate>()) {
                if (hp.gameObject.name=="Preview")
                    continue;
                if (hp.gameObject.name == "PreviewObject")
                    continue; 
                if (hp.gameObject.tag == "EditorOnly")
                    continue;
                HEONameplate heo = hp.GetComponent<HEONameplate>();
                if (heo && heo.gameObject.activeSelf) {
                    // A texture is taken only from an entry whose type string is image and that
                    // also casts to NameplateImage. A null or empty nameplate list skips the
                    // component.
                    if (heo.nameplate != null && heo.nameplate.Count != 0 ) {
                        foreach (var n in heo.nameplate) {
                            if (n.type == "image") {
                                var ni = n as NameplateImage;
                                if (ni != null && ni.texture != null) {
                                    CheckTexture(ni.texture);
                                }
                            }
                        }
                    }
                }
            }

            // Checking for ActionTrigger
            foreach (var hp in DebugLogDataHelper.GetAllComponentsInScene<ALVERIX.VketCloudSDK.Builder.Components.HEOActionTrigger>()) {
                if (hp.gameObject.name=="Preview")
                    continue;
                if (hp.gameObject.name == "PreviewObject")
                    continue; 
                if (hp.gameObject.tag == "EditorOnly")
                    continue;
                HEOActionTrigger heo = hp.GetComponent<HEOActionTrigger>();
                if (heo && heo.gameObject.activeSelf) {
                    // Two action kinds carry textures: opencomicviewer holds a list whose null
                    // entries are skipped, and SetGenericWindowState holds a single texture. Both
                    // the type string and the runtime cast must match.
                    if (heo.actionTrigger != null && heo.actionTrigger.actions.Count != 0 ) {
                        foreach (var a in heo.actionTrigger.actions) {
                            if (a.type == "opencomicviewer") {
                                var oc = a as OpenComicViewer;
                                if (oc != null && oc.Textures != null) {
                                    foreach (var t in oc.Textures) {
                                        if (t != null) {
                                            CheckTexture(t);
                                        }
                                    }
                                }
                            }
                            if (a.type == "SetGenericWindowState") {
                                var sgw = a as SetGenericWindowState;
                                if (sgw != null && sgw.texture != null) {
                                    CheckTexture(sgw.texture);
                                }
                            }
                        }
                    }
                }
            }
            
            // Checking for AreaCollider
            foreach (var hp in DebugLogDataHelper.GetAllComponentsInScene<ALVERIX.VketCloudSDK.Builder.Components.HEOAreacollider>()) {
                if (hp.gameObject.name=="Preview")
                    continue;
                if (hp.gameObject.name == "PreviewObject")
                    continue; 
                if (hp.gameObject.tag == "EditorOnly")
                    continue;
                HEOAreacollider heo = hp.GetComponent<HEOAreacollider>();
                if (heo && heo.gameObject.activeSelf) {
                    // Enter actions are scanned with the same rules as the action trigger above.
                    if (heo.areacollider != null) {
                        if (heo.areacollider.actions.Count != 0 ) {
                            foreach (var a in heo.areacollider.actions) {
                                if (a.type == "opencomicviewer") {
                                    var oc = a as OpenComicViewer;
                                    if (oc != null && oc.Textures != null) {
                                        foreach (var t in oc.Textures) {
                                            if (t != null) {
                                                CheckTexture(t);
                                            }
                                        }
                                    }
                                }
                                if (a.type == "SetGenericWindowState") {
                                    var sgw = a as SetGenericWindowState;
                                    if (sgw != null && sgw.texture != null) {
                                        CheckTexture(sgw.texture);
                                    }
                                }
                            }
                        }
                        // Leave actions are scanned on their own, so a texture that appears in
                        // both lists is checked twice.
                        if (heo.areacollider.leaveactions.Count != 0 ) {
                            foreach (var a in heo.areacollider.leaveactions) {
                                if (a.type == "opencomicviewer") {
                                    var oc = a as OpenComicViewer;
                                    if (oc != null && oc.Textures != null) {
                                        foreach (var t in oc.Textures) {
                                            if (t != null) {
                                                CheckTexture(t);
                                            }
                                        }
                                    }
                                }
                                if (a.type == "SetGenericWindowState") {
                                    var sgw = a as SetGenericWindowState;
                                    if (sgw != null && sgw.texture != null) {
                                        CheckTexture(sgw.texture);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Checking for Avatar Settings
            foreach (var hp in DebugLogDataHelper.GetAllComponentsInScene<ALVERIX.VketCloudSDK.Builder.AvatarSetting>()) {
                if (hp.gameObject.name=="Preview")
                    continue;
                if (hp.gameObject.name == "PreviewObject")
                    continue; 
                if (hp.gameObject.tag == "EditorOnly")
                    continue;
                ALVERIX.VketCloudSDK.Builder.AvatarSetting heo = hp.GetComponent<ALVERIX.VketCloudSDK.Builder.AvatarSetting>();
                if (heo && heo.gameObject.activeSelf) {
                    if (heo.avatars != null) {
                        foreach (var n in heo.avatars) {
                            if (n!=null) {
                                // As with HEOPlane, the English thumbnail is checked only when the
                                // main thumbnail is missing or IsLightMap did not match it. Null
                                // avatar entries are skipped.
                                if (!n.thumbnail || !CheckTexture(n.thumbnail)) {
                                    if (n.en_thumbnail) {
                                        CheckTexture(n.en_thumbnail);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Runs after every source has been visited, because it needs the complete tex2Length
            // table.
            SceneTextureCheck(tex2Length, results);

            return results;
        }
        
        /// <summary>
        /// Reads the asset file only when the texture has an asset path. A texture without one gets
        /// no size entry and no format check.
        /// </summary>
        private void ProcessTextureFile(Texture texture, string path, List<LogEntry> results, Dictionary<Texture, long> tex2Length) {
            if(!string.IsNullOrEmpty(path)){
                // The file is opened read-only and is closed by the using block even if reading
                // throws. A relative asset path resolves against the process's current directory.
                using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read)) {
                    // The length is the size of the file on disk, not the imported or in-memory
                    // size of the texture.
                    var (bitDepth, colorType, fileLength) = ReadFileProperties(file);
                    if (!tex2Length.ContainsKey(texture)) {
                        tex2Length.Add(texture, fileLength);
                    }

                    // tex.format is the format Unity imported the texture to. The five listed
                    // formats pass, and any other format adds one warning.
                    if (texture is Texture2D tex) {
                        switch (tex.format) {
                            case UnityEngine.TextureFormat.RGB24:
                            case UnityEngine.TextureFormat.ARGB32:
                            case UnityEngine.TextureFormat.RGBA32:
                            case UnityEngine.TextureFormat.DXT1:
                            case UnityEngine.TextureFormat.DXT5:
                                // No exception matched
                                break;
                            default:
                                LogUnsupportedFormat(texture, results);
                                break;
                        }
                    } else {
                        // A texture that is not a Texture2D is only reported to the Unity console
                        // and is not added to results.
                        Debug.LogError("The texture is not a Texture2D and cannot be checked.");
                    }
                }
            }
        }
        
        /// <summary>
        /// Moves to byte offset 24, reads the next two bytes and returns them with the total stream
        /// length. ReadByte gives -1 at the end of the stream, which the unchecked byte cast turns
        /// into 255.
        /// </summary>
        private (byte BitDepth, byte ColorType, long FileLength) ReadFileProperties(FileStream file) {
            file.Seek(24, SeekOrigin.Begin);
            int bitDepth = file.ReadByte();
            int colorType = file.ReadByte();
            return ((byte)bitDepth, (byte)colorType, file.Length);
        }
        
        /// <summary>
        /// Adds one format warning whose click target is the texture.
        /// </summary>
        private void LogUnsupportedFormat(Texture texture, List<LogEntry> results) {
            results.Add(new LogEntry(
                LogType.Warning,
                LogGroup.Texture,
                TranslationDatabase.GetTranslation("DebugConsole_Texture_UnsupportedFormatMessage"),
                TranslationDatabase.GetTranslation("DebugConsole_Texture_UnsupportedFormatHint"),
                System.DateTime.Now,
                texture));
        }
    
        /// <summary>
        /// The .png comparison is case-sensitive while the .exr one lowercases first, so a .PNG
        /// file gets a warning and a .EXR file does not.
        /// </summary>
        private void CheckAndLogUnsupportedExtensions(Texture texture, string extension, List<LogEntry> results) {
            if (extension != ".png" && extension.ToLower() != ".exr") {
                results.Add(new LogEntry(
                    LogType.Warning,
                    LogGroup.Texture,
                    TranslationDatabase.GetTranslation("DebugConsole_Texture_UnsupportedExtensionMessage"),
                    TranslationDatabase.GetTranslation("DebugConsole_Texture_UnsupportedExtensionHint"),
                    System.DateTime.Now,
                    texture));
            }

            // The crunched-compression importer setting is checked apart from the extension and
            // can add a second warning. Asterisks in the translated text become commas.
            TextureImporter textureImporter = AssetImporter.GetAtPath(AssetDatabase.GetAssetPath(texture)) as TextureImporter;
                if (textureImporter != null && textureImporter.crunchedCompression)
                {
                    results.Add(new LogEntry(
                        LogType.Warning,
                        LogGroup.Texture,
                        TranslationDatabase.GetTranslation("DebugLogSystem_UsesCrunchedCompression_Text").Replace("*", ","),
                        TranslationDatabase.GetTranslation("DebugLogSystem_UsesCrunchedCompression_Hint"),
                        System.DateTime.Now,
                        texture)
                        );
                }
        }

        private void CheckAndLogUnsupportedExtensions(Texture texture, string extension, List<LogEntry> results, GameObject gameObject) {
            if (extension != ".png" && extension.ToLower() != ".exr") {
                results.Add(new LogEntry(
                    LogType.Warning,
                    LogGroup.Texture,
                    TranslationDatabase.GetTranslation("DebugConsole_Texture_UnsupportedExtensionMessage"),
                    TranslationDatabase.GetTranslation("DebugConsole_Texture_UnsupportedExtensionHint"),
                    System.DateTime.Now,
                    gameObject,
                    TranslationDatabase.GetTranslation("DebugLogSystem_UsesCrunchedCompression_Hyperlink")));
            }

            // The crunch warning here still targets the texture, not the GameObject.
            TextureImporter textureImporter = AssetImporter.GetAtPath(AssetDatabase.GetAssetPath(texture)) as TextureImporter;
                if (textureImporter != null && textureImporter.crunchedCompression)
                {
                    results.Add(new LogEntry(
                        LogType.Warning,
                        LogGroup.Texture,
                        TranslationDatabase.GetTranslation("DebugLogSystem_UsesCrunchedCompression_Text").Replace("*", ","),
                        TranslationDatabase.GetTranslation("DebugLogSystem_UsesCrunchedCompression_Hint"),
                        System.DateTime.Now,
                        texture,
                        TranslationDatabase.GetTranslation("DebugLogSystem_UsesCrunchedCompression_Hyperlink"))
                        );
                }
        }
        
        /// <summary>
        /// Returns true when the texture is a scene lightmap's color or directional map, or when
        /// its extension is .exr. If LightmapSettings.lightmaps is empty the loop never runs, so
        /// the result is false even for .exr.
        /// </summary>
        private bool IsLightMap(Texture texture, string extension) {
            foreach (var lightmap in LightmapSettings.lightmaps) {
                if (texture == lightmap.lightmapColor || texture == lightmap.lightmapDir || extension == ".exr") {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sums, in megabytes, the recorded sizes of textures that are dependencies of the active
        /// scene asset. A texture that was checked but is not a dependency adds nothing.
        /// </summary>
        private void SceneTextureCheck(Dictionary<Texture, long> tex2Length, List<LogEntry> results) {
            double usageSize = 0;
            Scene scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();

            // Get details of all resource files used in the current scene.
            string[] dependencyPaths = AssetDatabase.GetDependencies(scene.path, true);

            // Check details of each resource file and output log if the size exceeds the standard value.
            foreach (string dependencyPath in dependencyPaths) {
                // Each asset path is loaded as a Texture. Non-texture assets load as null.
                Texture targetTexture = AssetDatabase.LoadAssetAtPath<Texture>(dependencyPath);
                if (targetTexture != null) {
                    // A dependency texture that was never checked has no recorded length and is
                    // not counted.
                    if (tex2Length.ContainsKey(targetTexture)) {
                        // Example: textures of 2,097,152 and 1,048,576 bytes add 2.0 and 1.0,
                        // giving a total of 3.0.
                        usageSize += tex2Length[targetTexture] * BYTE_TO_MB;
                    }
                }
            }
            // The total is compared in megabytes and must strictly exceed the limit. At most one
            // warning is added, and it has no click target.
            if (usageSize > DebugLogSetting.MAX_TEXTURE_SIZE_MEMORY_VALUE) {
                results.Add(new LogEntry(
                    LogType.Warning,
                    LogGroup.Texture,
                    TranslationDatabase.GetTranslation("DebugConsole_Texture_MaxTexSizeMessage"),
                    TranslationDatabase.GetTranslation("DebugConsole_Texture_MaxTexSizeHint"),
                    System.DateTime.Now));
            }
        }
    }
}

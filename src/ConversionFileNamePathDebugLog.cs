/*
 * Reports asset and object names that contain any character from a fixed forbidden set, as one
 * scene check. Three PlayerPrefs flags each switch on a group of checks: models and textures, VRM
 * files, and particle files. Each group gathers components from the scene through
 * DebugLogDataHelper and skips objects named Preview or PreviewObject or tagged EditorOnly. It
 * then tests a file name or object name against CHARACTERS_FORBIDDEN. Every match adds an Error
 * LogEntry in LogGroup.FileName, with a translated message and hint, that points at the offending
 * asset or GameObject.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ALVERIX.VketCloudSDK.Builder.Components;
using ALVERIX.VketCloudSDK.Core;
using UnityEditor;
using UnityEngine;

namespace ALVERIX.VketCloudSDK.DebugLog {
    [SceneCheck]
    public class ConversionFileNamePathDebugLog : IKnownError {
        /// <summary>
        /// Each character here is tested on its own. For example, "tex(1).png" is flagged for '('
        /// and "my file.png" for the space, while "tex_1.png" passes.
        /// </summary>
        private static readonly string CHARACTERS_FORBIDDEN = " #@\'!&%()";

        /// <summary>
        /// Entries are appended group by group in source order. The list comes back empty when no
        /// flag is set or nothing matches.
        /// </summary>
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data) {
            List<LogEntry> entries = new List<LogEntry>();

            // GetInt returns 0 for a missing key, so this group runs only when the flag has been
            // stored as exactly 1.
            if (PlayerPrefs.GetInt("VKETCLOUD_CUSTOM_MODEL_TEXTURE", 0) == 1) {
                List<HEOObject> heoObjects = DebugLogDataHelper.GetAllComponentsInScene<HEOObject>();
                if (heoObjects != null) {
                    foreach (var heoObject in heoObjects) {
                        if (heoObject.gameObject.name == "Preview" || heoObject.gameObject.name == "PreviewObject"){
                            continue;
                        }
                        
                        if(heoObject.gameObject.tag == "EditorOnly") {
                            continue;
                        }

                        if (heoObject.heoOrVrm != null) {
                            // GetAssetPath gives a project-relative path. GetFullPath resolves it
                            // against the process working directory so that Directory can read the
                            // real folder.
                            var path = System.IO.Path.GetFullPath(AssetDatabase.GetAssetPath(heoObject.heoOrVrm));
                            // This lists every file directly in the asset's folder, without
                            // subfolders, and drops .meta files. The whole folder is checked, not
                            // just the referenced asset.
                            var siblings = Directory.GetFiles(Directory.GetParent(path).ToString(), "*.*").Where(file => !file.EndsWith(".meta"));

                            foreach(string sib in siblings) {
                                var filename = Path.GetFileName(sib);

                                // Any stops at the first forbidden character, so a name with
                                // several bad characters still adds one entry. Each offending
                                // sibling adds its own entry, and all of them point at heoOrVrm.
                                if (CHARACTERS_FORBIDDEN.Any(c => filename.Contains(c))) {
                                    entries.Add(new LogEntry(LogType.Error, LogGroup.FileName, TranslationDatabase.GetTranslation("DebugConsole_FileNameHEO_Message"), TranslationDatabase.GetTranslation("DebugConsole_FileNameHEO_Hint"), DateTime.Now, heoObject.heoOrVrm));
                                }                                
                            }
                        }
                    }
                }

                // Unlike HEOObject, dummy avatars are checked only by their own heo file name,
                // without scanning the folder.
                List<VketCloudSetting> vketCloudSettings = DebugLogDataHelper.GetAllComponentsInScene<VketCloudSetting>();
                if (vketCloudSettings != null) {
                    foreach (var vketCloudSetting in vketCloudSettings) {
                        if (vketCloudSetting.gameObject.name == "Preview" || vketCloudSetting.gameObject.name == "PreviewObject") {
                            continue;
                        }

                        if (vketCloudSetting.gameObject.CompareTag("EditorOnly")) {
                            continue;
                        }

                        if (vketCloudSetting.AvatarFieldSetting.dummyavatars != null) {
                            foreach (DummyAvatar dummyAvatar in vketCloudSetting.AvatarFieldSetting.dummyavatars) {
                                if (dummyAvatar.heo != null) {
                                    // The ?? "" keeps the Contains lambda from ever seeing a null
                                    // name.
                                    var targetFilename = Path.GetFileName(AssetDatabase.GetAssetPath(dummyAvatar.heo)) ?? "";
                                    if (CHARACTERS_FORBIDDEN.Any(c => targetFilename.Contains(c))) {
                                        entries.Add(new LogEntry(LogType.Error, LogGroup.FileName, TranslationDatabase.GetTranslation("DebugConsole_FileNameHEO_Message"), TranslationDatabase.GetTranslation("DebugConsole_FileNameHEO_Hint"), DateTime.Now, dummyAvatar.heo));
                                    }
                                }
                            }
                        }
                    }
                }

                // For HEOField, the GameObject's name is checked instead of a file name, and the
                // entry points at that GameObject.
                List<HEOField> heoFields = DebugLogDataHelper.GetAllComponentsInScene<HEOField>();
                foreach (HEOField heoField in heoFields) {
                    // GetComponent on the same object returns a HEOField from it, so check lives
                    // on the same GameObject as heoField.
                    var check = heoField.GetComponent<HEOField>();

                    if (check.gameObject.name == "Preview" || check.gameObject.name == "PreviewObject") {
                        continue;
                    }

                    if(check.gameObject.tag == "EditorOnly") {
                        continue;
                    }

                    // For example, a field object named "Stage 01" is flagged because of the
                    // space.
                    var filename = check.gameObject.name;
                    
                    if (CHARACTERS_FORBIDDEN.Any(c => filename.Contains(c))) {
                        entries.Add(new LogEntry(LogType.Error, LogGroup.FileName, TranslationDatabase.GetTranslation("DebugConsole_FileNameHEOField_Message"), TranslationDatabase.GetTranslation("DebugConsole_FileNameHEOField_Hint"), DateTime.Now, check.gameObject));
                    }
                }

                // Only the main texture of each shared material is checked. Other texture slots
                // are not inspected.
                List<MeshRenderer> meshRenderers = DebugLogDataHelper.GetAllComponentsInScene<MeshRenderer>();
                foreach (MeshRenderer meshRenderer in meshRenderers) {
                    var check = meshRenderer.GetComponent<MeshRenderer>();

                    if (check.gameObject.name == "Preview" || check.gameObject.name == "PreviewObject") {
                        continue;
                    }

                    if(check.gameObject.tag == "EditorOnly") {
                        continue;
                    }

                    // The bare check uses Unity's bool conversion, which is false for a destroyed
                    // component. activeSelf looks only at this object's own flag, so a child of an
                    // inactive parent is still checked.
                    if (check && check.gameObject.activeSelf && check.gameObject.name != "Preview") {
                        foreach (var material in check.sharedMaterials)
                        {
                            // The bool test on mainTexture also rejects a texture that has been
                            // destroyed but is not yet null in C#.
                            if (material != null && material.mainTexture != null && material.mainTexture) {
                                var targetFilename = Path.GetFileName(AssetDatabase.GetAssetPath(material.mainTexture)) ?? "";
                                if (CHARACTERS_FORBIDDEN.Any(c => targetFilename.Contains(c))) {
                                    // This entry uses the texture message with the HEO hint key
                                    // and points at the texture asset, not the renderer.
                                    entries.Add(new LogEntry(LogType.Error, LogGroup.FileName, TranslationDatabase.GetTranslation("DebugConsole_FileNameTexture_Message"), TranslationDatabase.GetTranslation("DebugConsole_FileNameHEO_Hint"), DateTime.Now, material.mainTexture));
                                }
                            }
                        }
                    }
                }

                // Skinned renderers go through the same material texture check as the MeshRenderer
                // loop above.
                List<SkinnedMeshRenderer> skinnedMeshRenderers = DebugLogDataHelper.GetAllComponentsInScene<SkinnedMeshRenderer>();
                foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers) {
                    var check = skinnedMeshRenderer.GetComponent<SkinnedMeshRenderer>();

                    if (check.gameObject.name == "Preview" || check.gameObject.name == "PreviewObject") {
                        continue;
                    }

                    if(check.gameObject.tag == "EditorOnly") {
                        continue;
                    }

                    // Inactive skinned objects are skipped, the same way as in the MeshRenderer
                    // loop.
                    if (check && check.gameObject.activeSelf) {
                        if (check.gameObject.name == "Preview") {                            
                            continue;
                        }

                        foreach (var material in check.sharedMaterials)
                        {
                            if (material != null && material.mainTexture != null && material.mainTexture) {
                                var targetFilename = Path.GetFileName(AssetDatabase.GetAssetPath(material.mainTexture)) ?? "";
                                if (CHARACTERS_FORBIDDEN.Any(c => targetFilename.Contains(c))) {
                                    entries.Add(new LogEntry(LogType.Error, LogGroup.FileName, TranslationDatabase.GetTranslation("DebugConsole_FileNameTexture_Message"), TranslationDatabase.GetTranslation("DebugConsole_FileNameHEO_Hint"), DateTime.Now, material.mainTexture));
                                }
                            }
                        }
                    }
                }
            }
            
            // This VRM group can run together with the model group. A file can then be reported by
            // both if it is referenced by both heoOrVrm and vrm.
            if (PlayerPrefs.GetInt("VKETCLOUD_CUSTOM_VRM_FILES", 0) == 1) {
                List<HEOObject> heoObjects = DebugLogDataHelper.GetAllComponentsInScene<HEOObject>();
                if (heoObjects != null) {
                    foreach (var heoObject in heoObjects) {
                        if (heoObject.gameObject.name == "Preview" || heoObject.gameObject.name == "PreviewObject"){
                            continue;
                        }
                        
                        if(heoObject.gameObject.tag == "EditorOnly") {
                            continue;
                        }

                        // Only the vrm file's own name is tested here. Its folder is not scanned,
                        // unlike heoOrVrm in the first group.
                        if (heoObject.vrm != null) {
                            var targetFilenameVrm = Path.GetFileName(AssetDatabase.GetAssetPath(heoObject.vrm)) ?? "";
                            if (CHARACTERS_FORBIDDEN.Any(c => targetFilenameVrm.Contains(c))) {
                                entries.Add(new LogEntry(LogType.Error, LogGroup.FileName, TranslationDatabase.GetTranslation("DebugConsole_FileNameVRM_Message"), TranslationDatabase.GetTranslation("DebugConsole_FileNameVRM_Hint"), DateTime.Now, heoObject.vrm));
                            }
                        }
                    }
                }

                { // クラウドアバター
                    // The avatar VRM files listed in each VketCloudSetting's AvatarFieldSetting
                    // are checked by file name.
                    List<VketCloudSetting> vketCloudSettings = DebugLogDataHelper.GetAllComponentsInScene<VketCloudSetting>();
                    if (vketCloudSettings != null) {
                        foreach (var vketCloudSetting in vketCloudSettings) {
                            if (vketCloudSetting.gameObject.name == "Preview" || vketCloudSetting.gameObject.name == "PreviewObject") {
                                continue;
                            }

                            if (vketCloudSetting.gameObject.CompareTag("EditorOnly")) {
                                continue;
                            }

                            if (vketCloudSetting.AvatarFieldSetting.avatars != null) {
                                foreach (AvatarFile avatar in vketCloudSetting.AvatarFieldSetting.avatars) {
                                    if (avatar.vrm != null) {
                                        var targetFilename = Path.GetFileName(AssetDatabase.GetAssetPath(avatar.vrm)) ?? "";
                                        if (CHARACTERS_FORBIDDEN.Any(c => targetFilename.Contains(c))) {
                                            entries.Add(new LogEntry(LogType.Error, LogGroup.FileName, TranslationDatabase.GetTranslation("DebugConsole_FileNameVRM_Message"), TranslationDatabase.GetTranslation("DebugConsole_FileNameVRM_Hint"), DateTime.Now, avatar.vrm));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            // Particle files are checked by folder, like HEOObject models. Every non-meta file
            // next to the hep asset is tested, and each match points at hep.
            if (PlayerPrefs.GetInt("VKETCLOUD_CUSTOM_PARTICLE_FILES", 0) == 1) {
                List<HEOParticle> heoParticles = DebugLogDataHelper.GetAllComponentsInScene<HEOParticle>();
                if (heoParticles != null) {
                    foreach (var heoParticle in heoParticles) {
                        if (heoParticle.gameObject.name == "Preview" || heoParticle.gameObject.name == "PreviewObject"){
                            continue;
                        }
                        
                        if(heoParticle.gameObject.tag == "EditorOnly") {
                            continue;
                        }

                        if (heoParticle.hep != null) {
                            var path = System.IO.Path.GetFullPath(AssetDatabase.GetAssetPath(heoParticle.hep));
                            var siblings = Directory.GetFiles(Directory.GetParent(path).ToString(), "*.*").Where(file => !file.EndsWith(".meta"));

                            foreach(string sib in siblings) {
                                var filename = Path.GetFileName(sib);

                                if (CHARACTERS_FORBIDDEN.Any(c => filename.Contains(c))) {
                                    entries.Add(new LogEntry(LogType.Error, LogGroup.FileName, TranslationDatabase.GetTranslation("DebugConsole_FileNameHEP_Message"), TranslationDatabase.GetTranslation("DebugConsole_FileNameHEP_Hint"), DateTime.Now, heoParticle.hep));
                                }
                            }
                        }
                    }
                }
            }

            // The caller receives every entry from all enabled groups in one list. Nothing is
            // deduplicated.
            return entries;
        }

    }
}

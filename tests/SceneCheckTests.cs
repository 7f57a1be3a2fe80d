/*
 * Scene checks run through DebugLogSystem.CheckForErrors, each against a scene built to trip it.
 * Every test opens a fresh scene whose project settings pass the project-wide checks, adds only
 * the objects and asset files one check reacts to, and runs all checks with Check. Because every
 * check runs every time, assertions pick entries by message key through Single or Entries rather
 * than counting the whole console. Assets are real files of chosen sizes under the temporary
 * project root, so path, size and encoding checks read actual files.
 */
using System.IO;
using System.Linq;
using ALVERIX.VketCloudSDK.Builder;
using ALVERIX.VketCloudSDK.Builder.Components;
using ALVERIX.VketCloudSDK.Core;
using heliodor;
using UnityEditor;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Tilemaps;
using UnityEngine.U2D;
using UnityEngine.Video;
using Xunit;
using static ALVERIX.VketCloudSDK.DebugLog.Tests.Project;
using static HEOExporter.HEOComponent;

namespace ALVERIX.VketCloudSDK.DebugLog.Tests
{
    /// <summary>
    /// Each scene check found by DebugLogSystem.CheckForErrors, on scenes built to trigger it.
    /// </summary>
    public class SceneCheckTests
    {
        [Fact]
        public void ConversionFileNamePathReportsForbiddenCharactersOnlyUnderItsOptions()
        {
            OpenScene();
            // model.heo and clean.heo differ only in the files written beside them, and only
            // model.heo is expected among the HEO entries.
            var model = Object("Model").AddComponent<HEOObject>();
            model.heoOrVrm = Asset(new UnityEngine.Object(), "Assets/Names/Model/model.heo", 8);
            WriteFile("Assets/Names/Model/my texture.png", 8);
            WriteFile("Assets/Names/Model/my texture.png.meta", 8);
            model.vrm = Asset(new UnityEngine.Object(), "Assets/Names/my avatar.vrm", 8);
            var clean = Object("Clean").AddComponent<HEOObject>();
            clean.heoOrVrm = Asset(new UnityEngine.Object(), "Assets/Names/Clean/clean.heo", 8);
            var setting = Object("World Settings").AddComponent<VketCloudSetting>();
            var dummy = Asset(new UnityEngine.Object(), "Assets/Names/dummy(1).heo", 8);
            setting.AvatarFieldSetting.dummyavatars.Add(new DummyAvatar { heo = dummy });
            var avatar = Asset(new UnityEngine.Object(), "Assets/Names/o'neil.vrm", 8);
            setting.AvatarFieldSetting.avatars.Add(new AvatarFile { vrm = avatar });
            var field = Object("Field #2");
            field.AddComponent<HEOField>();
            // This field is tagged EditorOnly, and Single below expects only Field #2, so it is
            // skipped.
            Object("Field #3").AddComponent<HEOField>().gameObject.tag = "EditorOnly";
            var texture = Texture("Assets/Names/a&b.png");
            Cube("Cube", field).GetComponent<MeshRenderer>().sharedMaterials[0].mainTexture = texture;
            var particle = Object("Fire").AddComponent<HEOParticle>();
            particle.hep = Asset(new UnityEngine.Object(), "Assets/Names/Fire/fire 1.hep", 8);

            // OpenScene set all three custom-file options to 0, and with them off no FileName
            // entry appears even though every name below would be reported.
            Check();
            Assert.DoesNotContain(Console.Logs, entry => entry.LogGroup == LogGroup.FileName);

            PlayerPrefs.SetInt("VKETCLOUD_CUSTOM_MODEL_TEXTURE", 1);
            PlayerPrefs.SetInt("VKETCLOUD_CUSTOM_VRM_FILES", 1);
            PlayerPrefs.SetInt("VKETCLOUD_CUSTOM_PARTICLE_FILES", 1);
            Check();

            var heoEntries = Entries("DebugConsole_FileNameHEO_Message");
            // HEO entries come in this order: the field's model first, then the dummy avatar from
            // the world setting.
            Assert.Equal(new UnityEngine.Object[] { model.heoOrVrm, dummy }, heoEntries.Select(entry => entry.ErrorObject));
            Assert.All(heoEntries, entry => Assert.Equal((LogType.Error, LogGroup.FileName, T("DebugConsole_FileNameHEO_Hint")), (entry.LogType, entry.LogGroup, entry.Hint)));
            Single("DebugConsole_FileNameHEOField_Message", LogType.Error, LogGroup.FileName, T("DebugConsole_FileNameHEOField_Hint"), field);
            // The texture entry carries the HEO hint, not a texture-specific one.
            Single("DebugConsole_FileNameTexture_Message", LogType.Error, LogGroup.FileName, T("DebugConsole_FileNameHEO_Hint"), texture);
            // Both VRM sources are reported: the model's vrm field and the world setting's avatar
            // list.
            Assert.Equal(new[] { model.vrm, avatar }, Entries("DebugConsole_FileNameVRM_Message").Select(entry => entry.ErrorObject));
            Single("DebugConsole_FileNameHEP_Message", LogType.Error, LogGroup.FileName, T("DebugConsole_FileNameHEP_Hint"), particle.hep);
        }

        [Fact]
        public void FBXReadWriteReportsAMeshThatIsNotReadable()
        {
            OpenScene();
            var locked = Cube("Locked");
            locked.GetComponent<MeshFilter>().sharedMesh.isReadable = false;
            Cube("Readable");

            Check();

            // The entry points at the GameObject holding the filter, not at the mesh, and the
            // readable cube draws none.
            Single("DebugConsole_FBX_ReadWriteDisabledMessage", LogType.Error, LogGroup.FBX, T("DebugConsole_FBX_ReadWriteDisabledHint"), locked);
        }

        [Fact]
        public void MeshFilterReportsAFilterWithoutMesh()
        {
            OpenScene();
            var empty = Cube("Empty");
            empty.GetComponent<MeshFilter>().sharedMesh = null;
            Cube("Full");

            Check();

            // A filter without a mesh is a MeshRenderer-group warning.
            Single("DebugConsole_MeshFilter_NoMeshMessage", LogType.Warning, LogGroup.MeshRenderer, T("DebugConsole_MeshFilter_NoMeshHint"), empty);
            // The null mesh does not also trip the read/write check.
            Assert.Empty(Entries("DebugConsole_FBX_ReadWriteDisabledMessage"));
        }

        [Fact]
        public void MeshColliderReportsARendererBesideItAndAMissingHEOMeshCollider()
        {
            OpenScene();
            var drawn = Cube("Drawn");
            drawn.AddComponent<MeshCollider>();
            var exported = Object("Exported");
            exported.AddComponent<MeshCollider>();
            exported.AddComponent<HEOMeshCollider>();

            Check();

            // Drawn has a MeshCollider beside a renderer and no HEOMeshCollider, so it gets both
            // warnings. Exported has neither problem, and Single shows it gets none.
            Single("DebugConsole_MeshCollider_MeshRendererMessage", LogType.Warning, LogGroup.MeshCollider, T("DebugConsole_MeshCollider_MeshRendererHint"), drawn);
            Single("DebugConsole_MeshCollider_MeshColliderNotHavingHEOMessage", LogType.Warning, LogGroup.MeshCollider, T("DebugConsole_MeshCollider_MeshColliderNotHavingHEOHint"), drawn);
        }

        [Fact]
        public void FieldReportsStrayRenderersNestingEmptyFieldsAndMissingAllColliders()
        {
            OpenScene();
            var good = Object("Good");
            good.AddComponent<HEOField>();
            // A field holding a mesh with an HEOCollider, expected to draw no entry.
            Cube("Floor", good).AddComponent<HEOCollider>();
            var stray = Cube("Stray");
            var inner = Object("Inner", good);
            inner.AddComponent<HEOField>();
            Cube("Table", inner);
            var walls = Object("Walls");
            walls.AddComponent<HEOField>();
            // Walls holds only a plain BoxCollider and no renderer, giving the two empty-field
            // warnings checked below.
            Object("Wall", walls).AddComponent<BoxCollider>();
            var glass = Object("Glass");
            glass.AddComponent<HEOField>();
            var pane = Cube("Pane", glass);
            // Glass holds only a camera collider and an inactive cube. The collider warning lands
            // on the pane alone, since Single expects one entry.
            pane.AddComponent<HEOCollider>().colliderType = EHEOColliderType.CAMERA_COLLIDER;
            Cube("Hidden", glass).SetActive(false);

            Check();

            Single("DebugLogSystem_NotdParentMeshHEOfield_Text", LogType.Warning, LogGroup.EssentialObjects, T("DebugLogSystem_NotdParentMeshHEOfield_Hint"), stray);
            // The nested field is the error, reported on the inner field, not on its parent.
            Single("DebugLogSystem_NestedHEOfield_Text", LogType.Error, LogGroup.EssentialObjects, T("DebugLogSystem_NestedHEOfield_Hint"), inner);
            Single("HEOExporter_EmptyObject", LogType.Warning, LogGroup.EssentialObjects, T("HEOExporter_EmptyObjectMessage"), walls);
            Single("HEOExporter_NoMeshRenderer", LogType.Warning, LogGroup.EssentialObjects, T("HEOExporter_NoMeshRendererMessage"), walls);
            // The expected hint is the translated text with each '*' turned into ','. The next
            // assertion makes sure a comma is really there, so the comparison is not of untouched
            // text.
            var colliders = Single("DebugLogSystem_HEOColliderMissingError_Text", LogType.Warning, LogGroup.EssentialObjects, T("DebugLogSystem_HEOColliderMissingError_Hint").Replace("*", ","), pane);
            Assert.Contains(",", colliders.Hint);
        }

        [Fact]
        public void HeliScriptEncodingFlagsByteOrderMarksAndInvalidUtf8()
        {
            OpenScene();
            var scripts = Object("Base").AddComponent<BaseSetting>().heoScripts;
            // Six scripts, named for what their bytes hold. The last two are valid UTF-8 with
            // two-byte characters; long.hs is one '/' plus 600 'é', 1201 bytes.
            foreach (var (name, bytes) in new[]
            {
                ("bom.hs", new byte[] { 0xEF, 0xBB, 0xBF, 0x61, 0x62 }),
                ("utf16.hs", new byte[] { 0xFF, 0xFE, 0x61, 0x00 }),
                ("invalid.hs", new byte[] { 0x61, 0xC3, 0x28, 0x62 }),
                ("cut.hs", new byte[] { 0x61, 0xC3 }),
                ("clean.hs", System.Text.Encoding.UTF8.GetBytes("component Main { } // é")),
                ("long.hs", System.Text.Encoding.UTF8.GetBytes("/" + new string('é', 600))),
            })
            {
                // Asset registers the script over an empty file, and the real bytes are written
                // afterwards at the same path.
                var script = Asset(new TextAsset(""), "Assets/Scripts/" + name, 0);
                File.WriteAllBytes("Assets/Scripts/" + name, bytes);
                scripts.Add(script);
            }

            Check();

            var entries = Entries("DebugLogSystem_HeliScriptWrongEncoding_Text");
            // Only the first four scripts are expected, in list order, as FileName-group warnings.
            Assert.Equal(scripts.Take(4), entries.Select(entry => entry.ErrorObject));
            Assert.All(entries, entry => Assert.Equal((LogType.Warning, LogGroup.FileName, T("DebugLogSystem_HeliScriptWrongEncoding_Hint")), (entry.LogType, entry.LogGroup, entry.Hint)));
        }

        [Fact]
        public void LightingMapChecksLightmapSizeCompressionFormatAndBakeSettings()
        {
            OpenScene();
            var wide = Texture("Assets/Lightmaps/wide.exr", width: 4096);
            var plain = Texture("Assets/Lightmaps/plain.exr", width: 2048);
            var android = Texture("Assets/Lightmaps/android.exr", width: 1024);
            var dxt = Texture("Assets/Lightmaps/dxt.exr", width: 1024);
            // Every lightmap starts uncompressed, so only wide's CompressedHQ, set next, trips the
            // compression warning.
            foreach (var texture in new[] { wide, plain, android, dxt })
            {
                ((TextureImporter)AssetImporter.GetAtPath(AssetDatabase.GetAssetPath(texture))).textureCompression = TextureImporterCompression.Uncompressed;
            }
            ((TextureImporter)AssetImporter.GetAtPath("Assets/Lightmaps/wide.exr")).textureCompression = TextureImporterCompression.CompressedHQ;
            // Android gets an overridden platform format. dxt keeps its format in the default
            // platform settings, and both are expected as unsupported formats.
            var androidSettings = ((TextureImporter)AssetImporter.GetAtPath("Assets/Lightmaps/android.exr")).GetPlatformTextureSettings("Android");
            androidSettings.overridden = true;
            androidSettings.format = TextureImporterFormat.ETC2_RGBA8;
            ((TextureImporter)AssetImporter.GetAtPath("Assets/Lightmaps/dxt.exr")).GetDefaultPlatformTextureSettings().format = TextureImporterFormat.DXT5;
            // wide is a color map and plain a directional map of the same lightmap. The 4096 max
            // size and NormalQuality compression are scene lighting settings, each reported
            // without an object.
            LightmapSettings.lightmaps = new[] { new LightmapData { lightmapColor = wide, lightmapDir = plain }, new LightmapData { lightmapColor = android }, new LightmapData { lightmapColor = dxt } };
            Lightmapping.lightingSettings = new LightingSettings { lightmapMaxSize = 4096, lightmapCompression = LightmapCompression.NormalQuality };
            var manual = "https://docs.unity3d.com/2019.4/Documentation/Manual/Lightmapping.html";

            Check();

            var size = Entries("DebugConsole_LightMap_ExceedingLimitMessage");
            // Two size errors: the 4096-wide texture, with its size in the hint, and a null-object
            // entry for the 4096 max-size setting. The 2048 texture is not reported.
            Assert.Equal(new[] { wide, null }, size.Select(entry => entry.ErrorObject));
            Assert.Equal(T("DebugConsole_LightMap_ExceedingLimitHint") + "\n" + T("DebugConsole_CurrentSetting") + ": 4096 x 4096", size[0].Hint);
            // An entry without an object carries its text in StackTrace, so the setting's value is
            // read there.
            Assert.EndsWith(": 4096", size[1].StackTrace);
            Assert.All(size, entry => Assert.Equal((LogType.Error, manual), (entry.LogType, entry.Hyperlink)));
            var compressed = Single("DebugConsole_LightMap_CompressionTurnedOnMessage", LogType.Warning, LogGroup.LightingMap, T("DebugConsole_LightMap_CompressionTurnedOnHint") + "\n" + T("DebugConsole_CurrentSetting") + ": CompressedHQ", wide);
            var formats = Entries("DebugConsole_LightMap_UnsupportedLightMapMessage");
            Assert.Equal(new[] { android, dxt }, formats.Select(entry => entry.ErrorObject));
            // Each unsupported-format hint ends with the format taken from its importer: the
            // Android override for one, the default for the other.
            Assert.EndsWith(": ETC2_RGBA8", formats[0].Hint);
            Assert.EndsWith(": DXT5", formats[1].Hint);
            // The lighting-settings compression has its own message and hint and no object.
            Single("DebugConsole_LightMap_CompressionTurnedOnMessage_2022", LogType.Warning, LogGroup.LightingMap, T("DebugConsole_LightMap_CompressionTurnedOnHint_2022"));
            Assert.Equal(manual, compressed.Hyperlink);
        }

        [Fact]
        public void LightingMapChecksTheEncodingOfTheActiveBuildTarget()
        {
            OpenScene();
            var technical = "https://docs.unity3d.com/2019.4/Documentation/Manual/Lightmaps-TechnicalInformation.html";
            // The hint is the translated text with '~' turned into ',', then the current-setting
            // label and the encoding name.
            var hint = T("DebugConsole_LightMap_UnsupportedLightMapEncodingHint").Replace("~", ",") + "\n" + T("DebugConsole_CurrentSetting") + ": ";
            PlayerSettings.SetLightmapEncodingQualityForPlatformGroup(BuildTargetGroup.Android, LightmapEncodingQuality.Normal);

            // Standalone Normal, set by OpenScene, and Android Normal both draw nothing while the
            // active target is Windows.
            Check();
            Assert.Empty(Entries("DebugConsole_LightMap_UnsupportedLightMapEncodingPC"));
            Assert.Empty(Entries("DebugConsole_LightMap_UnsupportedLightMapEncodingAndroid"));

            PlayerSettings.SetLightmapEncodingQualityForPlatformGroup(BuildTargetGroup.Standalone, LightmapEncodingQuality.High);
            Check();
            // Standalone High is an error linked to the technical-information page.
            Assert.Equal(technical, Single("DebugConsole_LightMap_UnsupportedLightMapEncodingPC", LogType.Error, LogGroup.LightingMap, hint + "High").Hyperlink);

            EditorUserBuildSettings.activeBuildTarget = BuildTarget.Android;
            Check();
            // With Android active, its Normal encoding is now an error, and the Standalone High
            // setting is no longer reported: only the active target's group is checked.
            Single("DebugConsole_LightMap_UnsupportedLightMapEncodingAndroid", LogType.Error, LogGroup.LightingMap, hint + "Normal");
            Assert.Empty(Entries("DebugConsole_LightMap_UnsupportedLightMapEncodingPC"));

            PlayerSettings.SetLightmapEncodingQualityForPlatformGroup(BuildTargetGroup.Android, LightmapEncodingQuality.Low);
            Check();
            // Android Low passes, and GetLightmapEncoding returns the enum name as shown in the
            // hint.
            Assert.Empty(Entries("DebugConsole_LightMap_UnsupportedLightMapEncodingAndroid"));
            Assert.Equal("Low", LightingMapDebugLog.GetLightmapEncoding(BuildTargetGroup.Android));
        }

        [Fact]
        public void MeshRendererReportsMissingMaterialsProbeUsageAndUnsupportedRenderers()
        {
            OpenScene();
            var bare = Object("Bare");
            // A renderer with no materials at all, and next a renderer whose one slot is null;
            // both are expected in the missing-material entries.
            bare.AddComponent<MeshRenderer>().reflectionProbeUsage = ReflectionProbeUsage.Simple;
            var holed = Cube("Holed");
            holed.GetComponent<MeshRenderer>().sharedMaterials = new Material[] { null };
            var blended = Cube("Blended");
            blended.GetComponent<MeshRenderer>().reflectionProbeUsage = ReflectionProbeUsage.Off;
            Cube("Good");
            var billboard = Object("Billboard").AddComponent<BillboardRenderer>();
            var sprite = Object("Sprite").AddComponent<SpriteRenderer>();
            var shape = Object("Shape").AddComponent<SpriteShapeRenderer>();
            var tilemap = Object("Tilemap").AddComponent<TilemapRenderer>();
            var trail = Object("Trail").AddComponent<TrailRenderer>();
            // The canvas renderer sits on a cube, so that object also has a MeshRenderer and
            // material.
            var canvas = Cube("Canvas").AddComponent<CanvasRenderer>();
            var hidden = Object("Hidden");
            hidden.AddComponent<TrailRenderer>();
            hidden.SetActive(false);

            Check();

            var noMaterial = Entries("DebugConsole_MeshRenderer_NoMaterialMessage").Select(entry => entry.ErrorObject).ToList();
            Assert.Contains(bare, noMaterial);
            Assert.Contains(holed, noMaterial);
            // Good and Blended both have a material, so neither appears in the missing-material
            // list.
            Assert.DoesNotContain(noMaterial, o => o.name == "Good" || o.name == "Blended");
            // Other objects may draw probe entries as well, so the one for blended is picked by
            // its object. Its hint turns '*' into ',' and its link comes from a translation key.
            var probe = Entries("DebugConsole_MeshRenderer_ReflectionProbeNotSetAsSimple_Text").Single(entry => entry.ErrorObject == blended);
            Assert.Equal((LogType.Warning, T("DebugConsole_MeshRenderer_ReflectionProbeNotSetAsSimple_Hint").Replace("*", ","), T("DebugConsole_MeshRenderer_ReflectionProbeNotSetAsSimple_Hyperlink")), (probe.LogType, probe.Hint, probe.Hyperlink));
            var unsupported = T("DebugConsole_MeshRenderer_RenderNotSupportedHint");
            // Each unsupported renderer type has its own message and shares one hint. The inactive
            // trail is excluded, as Single on the trail key shows.
            Single("DebugConsole_MeshRenderer_BillboardRendererMessage", LogType.Warning, LogGroup.MeshRenderer, unsupported, billboard);
            Single("DebugConsole_MeshRenderer_SpriteRendererMessage", LogType.Warning, LogGroup.MeshRenderer, unsupported, sprite);
            Single("DebugConsole_MeshRenderer_SpriteShapeRendererMessage", LogType.Warning, LogGroup.MeshRenderer, unsupported, shape);
            Single("DebugConsole_MeshRenderer_TilemapRenderer", LogType.Warning, LogGroup.MeshRenderer, unsupported, tilemap);
            Single("DebugConsole_MeshRenderer_TrailRendererMessage", LogType.Warning, LogGroup.MeshRenderer, unsupported, trail);
            Single("DebugConsole_MeshRenderer_CanvasRendererMessage", LogType.Warning, LogGroup.MeshRenderer, unsupported, canvas);
        }

        [Fact]
        public void SkinnedMeshRendererReportsActiveRenderersOnly()
        {
            OpenScene();
            var active = Object("Body").AddComponent<SkinnedMeshRenderer>();
            var inactive = Object("Spare").AddComponent<SkinnedMeshRenderer>();
            inactive.gameObject.SetActive(false);

            Check();

            // Only the active skinned renderer is reported; the one on the inactive object draws
            // nothing.
            Single("DebugConsole_MeshRenderer_SkinnedMeshRendererMessage", LogType.Warning, LogGroup.MeshRenderer, T("DebugConsole_MeshRenderer_SkinnedMeshRendererHint"), active);
        }

        [Fact]
        public void ReleaseFolderCorruptionOffersToCleanAReleaseFolderThatMissesProjectFiles()
        {
            OpenScene();
            // The project folder holds index.html and js/app.js. OpenScene deleted any release
            // folder, so the first check finds none and reports nothing.
            var project = Pipeline.ProjectPathConfig.GetProjectFolderPath();
            WriteFile(project + "/index.html", 8);
            WriteFile(project + "/js/app.js", 8);
            Check();
            Assert.Empty(Entries("DebugLogSystem_ReleaseFolderCorruption"));

            // A release folder holding only index.html lacks js/app.js and is reported as an error
            // with a dialog.
            WriteFile("release/index.html", 8);
            Check();

            var entry = Single("DebugLogSystem_ReleaseFolderCorruption", LogType.Error, LogGroup.EssentialObjects, T("DebugLogSystem_ReleaseFolderCorruptionMessage"));
            Assert.Equal((T("Dialog_ReleaseFolderCorruption"), T("Dialog_ReleaseFolderCorruption_Detail")), (entry.DialogContext.Title, entry.DialogContext.Message));
            var announced = false;
            // The listener records whether release still exists when the event fires. The
            // assertions show the event is raised before deletion and the folder is gone after the
            // action.
            System.Action listener = () => announced = Directory.Exists("release");
            EventBridge.BeforeCleanReleaseFolder += listener;
            entry.DialogContext.Action();
            EventBridge.BeforeCleanReleaseFolder -= listener;
            Assert.True(announced);
            Assert.False(Directory.Exists("release"));

            // A release folder with both project files draws no entry.
            WriteFile("release/index.html", 8);
            WriteFile("release/js/app.js", 8);
            Check();
            Assert.Empty(Entries("DebugLogSystem_ReleaseFolderCorruption"));
        }

        [Fact]
        public void RequiredComponentsReportsEachMissingSettingWithTheGuide()
        {
            OpenScene();
            var guide = "https://sdk-docs.example/VketCloudSDK_Documents/latest/en/FirstStep/WorldBasicComponents.html";

            // The empty scene misses all five settings, each an error under its own key with the
            // same guide link.
            Check();

            foreach (var name in new[] { "WorldSettings", "Base", "Player", "DespawnHeight", "Field" })
            {
                var entry = Single($"DebugConsole_EssentialObjects_{name}Message", LogType.Error, LogGroup.EssentialObjects, T($"DebugConsole_EssentialObjects_{name}Hint"));
                Assert.Equal(guide, entry.Hyperlink);
            }

            // In Japanese the guide link loses its "/en/" segment. The language goes back to
            // English right after the check, so later tests see English text.
            TranslationSettings.instance.Language = SystemLanguage.Japanese;
            Check();
            TranslationSettings.instance.Language = SystemLanguage.English;
            Assert.Equal(guide.Replace("/en/", "/"), Entries("DebugConsole_EssentialObjects_BaseMessage")[0].Hyperlink);

            Object("World Settings").AddComponent<VketCloudSetting>();
            Object("Base").AddComponent<BaseSetting>();
            Object("Player").AddComponent<PlayerSetting>();
            Object("Despawn").AddComponent<DespawnHeightSetting>();
            Object("Field").AddComponent<HEOField>();
            // With all five settings present, no entry carries the guide link.
            Check();
            Assert.DoesNotContain(Console.Logs, entry => entry.Hyperlink == guide);
        }

        [Fact]
        public void SameItemNameReportsANameSharedByTwoObjectsButNotOneObjectWithTwoComponents()
        {
            OpenScene();
            var first = Object("Sign");
            // Two objects share the name Sign through different SDK components. Lamp is one object
            // with two components and must not count as a duplicate.
            first.AddComponent<HEOPlane>();
            var second = Object("Sign");
            second.AddComponent<HEOTextPlane>();
            var lamp = Object("Lamp");
            lamp.AddComponent<HEOPlane>();
            lamp.AddComponent<HEOAudio>();

            Check();

            var entry = Assert.Single(Console.Logs, log => log.Message.Contains("Sign"));
            // The message is built from two translated halves around the shared name, with '@'
            // turned into ','. The one entry lists both objects in creation order.
            Assert.Equal(T("DebugLogSystem_SameItemNameFirstHalf").Replace("@", ",") + "Sign" + T("DebugLogSystem_SameItemNameSecondHalf"), entry.Message);
            Assert.Equal((LogType.Error, LogGroup.EssentialObjects, T("DebugLogSystem_SameItemNameMessage").Replace("@", ",")), (entry.LogType, entry.LogGroup, entry.Hint));
            Assert.Equal(new[] { first, second }, entry.ErrorObjects);
            Assert.DoesNotContain(Console.Logs, log => log.Message.Contains("Lamp"));
        }

        [Fact]
        public void ShaderWarnsOncePerMaterialWithAShaderOutsideTheAllowedList()
        {
            OpenScene();
            var toon = new Material(Shader.Find("Custom/Toon"));
            // One custom-shader material on two cubes gives a single warning, on the material.
            Cube("Left", material: toon);
            Cube("Right", material: toon);
            Cube("Standard");
            // The fur shader's file and guid were written before DebugLogSystem loaded, and its
            // material draws no warning.
            Cube("Fur", material: new Material(AssetDatabase.LoadAssetAtPath<Shader>(AssetDatabase.GUIDToAssetPath(FurShaderGuid))));

            Check();

            var entry = Single("DebugConsole_MeshRenderer_ShaderNotSupportedMessage", LogType.Warning, LogGroup.MeshRenderer, T("DebugConsole_MeshRenderer_ShaderNotSupportedHint"), toon);
            // The second object of the entry is the shader itself.
            Assert.Same(toon.shader, entry.ErrorObject2);
        }

        [Fact]
        public void TextureFormatChecksFormatExtensionCrunchAndSceneTotal()
        {
            OpenScene();
            var etc = Texture("Assets/Textures/etc.png", format: TextureFormat.ETC2_RGBA8);
            var jpg = Texture("Assets/Textures/photo.jpg");
            var crunched = Texture("Assets/Textures/crunched.png");
            ((TextureImporter)AssetImporter.GetAtPath("Assets/Textures/crunched.png")).crunchedCompression = true;
            var material = new Material(Shader.Find("Standard"));
            material.mainTexture = etc;
            material.SetTexture("_BumpMap", jpg);
            material.SetTexture("_EmissionMap", crunched);
            var cube = Cube("Cube", material: material);

            Check();

            // The ETC2 texture is reported as the texture asset, while the jpg used as a bump map
            // is reported on the cube's GameObject.
            Single("DebugConsole_Texture_UnsupportedFormatMessage", LogType.Warning, LogGroup.Texture, T("DebugConsole_Texture_UnsupportedFormatHint"), etc);
            var extension = Single("DebugConsole_Texture_UnsupportedExtensionMessage", LogType.Warning, LogGroup.Texture, T("DebugConsole_Texture_UnsupportedExtensionHint"), cube);
            // The crunch message turns '*' into ','. The entry points at the crunched texture.
            var crunch = Assert.Single(Console.Logs, entry => entry.Message == T("DebugLogSystem_UsesCrunchedCompression_Text").Replace("*", ","));
            Assert.Equal((LogType.Warning, T("DebugLogSystem_UsesCrunchedCompression_Hint"), crunched), (crunch.LogType, crunch.Hint, crunch.ErrorObject));
            // The extension entry carries the crunch hyperlink.
            Assert.Equal(T("DebugLogSystem_UsesCrunchedCompression_Hyperlink"), extension.Hyperlink);
            // Three 1024-byte textures stay under the scene total.
            Assert.Empty(Entries("DebugConsole_Texture_MaxTexSizeMessage"));

            // huge.png alone is exactly the limit in bytes, the value × 1024 × 1024. The
            // material's other three textures add 1024 bytes each, so the scene total lies above
            // it, and one warning with no object follows.
            material.SetTexture("_DetailMask", Texture("Assets/Textures/huge.png", (long)(DebugLogSetting.MAX_TEXTURE_SIZE_MEMORY_VALUE * 1024 * 1024)));
            Check();
            Single("DebugConsole_Texture_MaxTexSizeMessage", LogType.Warning, LogGroup.Texture, T("DebugConsole_Texture_MaxTexSizeHint"));
        }

        [Fact]
        public void TextureFormatReachesTheTexturesOfTheSdkComponents()
        {
            OpenScene();
            // Nine 1024-byte jpg textures, one for each texture slot of the SDK components built
            // below.
            var textures = Enumerable.Range(0, 9).Select(i => Texture($"Assets/Textures/sdk{i}.jpg")).ToArray();
            var plane = Object("Plane").AddComponent<HEOPlane>();
            (plane.textureInJP, plane.textureInEN) = (textures[0], textures[1]);
            Object("Sky").AddComponent<HEOBackgroundTexture>().texture = textures[2];
            Object("Plate").AddComponent<HEONameplate>().nameplate.Add(new NameplateImage { type = "image", texture = textures[3] });
            var trigger = Object("Trigger").AddComponent<HEOActionTrigger>();
            trigger.actionTrigger.actions.Add(new OpenComicViewer { type = "opencomicviewer", Textures = { textures[4] } });
            var area = Object("Area").AddComponent<HEOAreacollider>();
            area.areacollider.actions.Add(new SetGenericWindowState { type = "SetGenericWindowState", texture = textures[5] });
            area.areacollider.leaveactions.Add(new SetGenericWindowState { type = "SetGenericWindowState", texture = textures[6] });
            Object("Avatars").AddComponent<AvatarSetting>().avatars.Add(new AvatarFile { thumbnail = textures[7], en_thumbnail = textures[8] });

            Check();

            var extension = Entries("DebugConsole_Texture_UnsupportedExtensionMessage");
            // Every SDK-component texture is reached, in this order, and the entry points at the
            // texture itself. Unlike the material case, no hyperlink is set.
            Assert.Equal(textures, extension.Select(entry => entry.ErrorObject));
            Assert.All(extension, entry => Assert.Null(entry.Hyperlink));
        }

        [Fact]
        public void TransformValueReportsANegativeScaleOnActiveObjects()
        {
            OpenScene();
            var mirrored = Object("Mirrored");
            mirrored.transform.localScale = new Vector3(1, -1, 1);
            var hidden = Object("Hidden");
            hidden.transform.localScale = new Vector3(-1, 1, 1);
            hidden.SetActive(false);

            Check();

            // Only the active mirrored object is reported, and the entry points at its Transform.
            Single("DebugConsole_Transform_NegativeScaleMessage", LogType.Warning, LogGroup.Transform, T("DebugConsole_Transform_NegativeScaleHint"), mirrored.transform);
        }

        [Fact]
        public void TriangleWarnsAboveTheRecommendedAndTheMaximumCounts()
        {
            OpenScene();
            var url = "https://docs.unity3d.com/2019.4/Documentation/Manual/mesh-compression.html";
            var filter = Cube("Terrain").GetComponent<MeshFilter>();
            // Mesh(n) gives n triangles (3n indices). Exactly the recommended count draws no
            // warning.
            filter.sharedMesh = Mesh(TriangleDebugLog.RECOMMEND_COUNT);
            Check();
            Assert.Empty(Entries("DebugConsole_MeshRenderer_RecPolygonNumberMessage"));

            filter.sharedMesh = Mesh(TriangleDebugLog.RECOMMEND_COUNT + 1);
            Check();
            var current = "\n" + T("DebugConsole_CurrentSetting") + ": ";
            // One triangle over draws the recommended-count warning, with the count in the hint
            // shown as 600001.
            Assert.Equal(url, Single("DebugConsole_MeshRenderer_RecPolygonNumberMessage", LogType.Warning, LogGroup.MeshRenderer, T("DebugConsole_MeshRenderer_RecPolygonNumberHint") + current + "600001").Hyperlink);

            filter.sharedMesh = Mesh(TriangleDebugLog.MAX_COUNT + 1);
            Check();
            // One over the maximum draws the maximum warning, with '@' turned into ',' and the
            // count 800001. The recommended warning is then left out, as the next assertion shows.
            Single("DebugConsole_MeshRenderer_MaxPolygonNumberMessage", LogType.Warning, LogGroup.MeshRenderer, T("DebugConsole_MeshRenderer_MaxPolygonNumberHint").Replace('@', ',') + current + "800001");
            Assert.Empty(Entries("DebugConsole_MeshRenderer_RecPolygonNumberMessage"));
        }

        [Fact]
        public void UIReportsSpriteAndCanvasRenderers()
        {
            OpenScene();
            var canvas = Object("Canvas");
            var sprite = Object("Logo", canvas).AddComponent<SpriteRenderer>();
            var button = Object("Button", canvas).AddComponent<CanvasRenderer>();
            Object("Hidden", canvas).AddComponent<CanvasRenderer>().gameObject.SetActive(false);

            Check();

            // Sprite and canvas renderers also get UIRendering warnings, each on its own
            // component. The inactive canvas renderer draws none.
            Single("DebugConsole_UIRenderer_SpriteRendererMessage", LogType.Warning, LogGroup.UIRendering, T("DebugConsole_UIRenderer_SpriteRendererHint"), sprite);
            Single("DebugConsole_UIRenderer_CanvasRendererMessage", LogType.Warning, LogGroup.UIRendering, T("DebugConsole_UIRenderer_CanvasRendererHint"), button);
        }

        [Fact]
        public void UnityOptionReportsEachTierOffMediumAndAGammaColorSpace()
        {
            OpenScene();
            UnityEditor.Rendering.EditorGraphicsSettings.SetTierSettings(BuildTargetGroup.Standalone, GraphicsTier.Tier2, new UnityEditor.Rendering.TierSettings { standardShaderQuality = ShaderQuality.High });
            PlayerSettings.colorSpace = ColorSpace.Gamma;

            Check();

            // OpenScene set every tier to Medium, so only Tier2 High is reported. The hint names
            // the tier and its quality.
            var shader = Single("DebugConsole_UnityOption_ShaderMessage", LogType.Error, LogGroup.UnityOption, T("DebugConsole_UnityOption_ShaderHint") + "\n" + T("DebugConsole_CurrentSetting") + ": Tier2 High");
            Assert.Equal("https://docs.unity3d.com/2019.4/Documentation/Manual/class-GraphicsSettings.html", shader.Hyperlink);
            // The gamma color space is a separate error with its own link.
            var color = Single("DebugConsole_UnityOption_ColorSpaceMessage", LogType.Error, LogGroup.UnityOption, T("DebugConsole_UnityOption_ColorSpaceHint"));
            Assert.Equal("https://sdk-docs.example/latest/AboutVketCloudSDK/OperatingEnvironment.html", color.Hyperlink);
        }

        [Fact]
        public void VersionThrowsOnAnUnsupportedEditorAndTheConsoleShowsTheError()
        {
            OpenScene();
            // The editor version set by OpenScene passes, and no exception text reaches the
            // console.
            Check();
            Assert.DoesNotContain(Console.Logs, entry => entry.Message.Contains(nameof(System.InvalidOperationException)));

            Application.unityVersion = "2021.3.1f1";
            Check();

            // With an unsupported version the check throws instead of adding its version entry.
            // The console catches the exception and logs it as one Unknown-group error whose text
            // holds the exception type and the current version.
            Assert.Empty(Entries("DebugConsole_UnityOption_VersionMessage"));
            var entry = Assert.Single(Console.Logs, log => log.Message.StartsWith("Debug Console Error: System.InvalidOperationException"));
            Assert.Equal((LogType.Error, LogGroup.Unknown), (entry.LogType, entry.LogGroup));
            Assert.Contains(T("DebugConsole_CurrentSetting") + ": 2021.3.1f1", entry.Message);
        }

        [Fact]
        public void VideoFormatReportsFileTypeLengthSizeAndTheUrlExtension()
        {
            OpenScene();
            // Each clip gets its own video trigger object, named after the file, with the clip
            // length set and a file of the given size.
            VideoClip Clip(string path, double length, long size)
            {
                var trigger = Object(Path.GetFileName(path)).AddComponent<HEOVideoTrigger>();
                return trigger.videoClip = Asset(new VideoClip { length = length }, path, size);
            }
            var mov = Clip("Assets/Video/intro.mov", 10, 8);
            var longer = Clip("Assets/Video/long.mp4", DebugLogSetting.MAX_VEDIO_LENGTH_VALUE + 1, 8);
            var larger = Clip("Assets/Video/large.mp4", 10, DebugLogSetting.MAX_VEDIO_SIZE_VALUE * 1024 * 1024 + 1);
            // Exactly at both limits, length in seconds and size in MB × 1024 × 1024 bytes, the
            // clip draws no entry; one over either limit does.
            Clip("Assets/Video/good.mp4", DebugLogSetting.MAX_VEDIO_LENGTH_VALUE, DebugLogSetting.MAX_VEDIO_SIZE_VALUE * 1024 * 1024);
            var stream = Object("Stream").AddComponent<HEOVideoTrigger>();
            stream.isVideoClipAttachable = false;
            // A trigger without an attachable clip is checked by the extension of its URL, so its
            // format entry has no object.
            stream.videoURL = "https://video.example/live.webm";

            Check();

            // Format entries come in this order: the .mov clip, then the URL entry with a null
            // object.
            Assert.Equal(new[] { mov, null }, Entries("DebugConsole_Video_VideoFormatNotSupportedMessage").Select(entry => entry.ErrorObject));
            Single("DebugConsole_Video_MaxVideoLengthMessage", LogType.Warning, LogGroup.Video, T("DebugConsole_Video_MaxVideoLengthHint"), longer);
            Single("DebugConsole_Video_MaxVideoSizeMessage", LogType.Warning, LogGroup.Video, T("DebugConsole_Video_MaxVideoSizeHint"), larger);
        }
    }
}

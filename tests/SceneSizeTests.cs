/*
 * Builds small Unity scenes through the Project helpers and checks the megabyte, byte and triangle
 * figures that SceneSizeReader reports for them. Each test first calls OpenScene and then writes
 * files or assets of known sizes, so every expected value can be traced by hand from those sizes.
 * Megabyte figures are compared as two-decimal values: for example, 1 MB + 0.5 MB + 0.25 MB +
 * 0.125 MB = 1.875, which is expected as 1.88. Inactive objects, inactive parents and objects
 * outside a World root are mixed in to show which of them each figure leaves out.
 */
using System.IO;
using ALVERIX.VketCloudSDK.Builder;
using ALVERIX.VketCloudSDK.Builder.Components;
using ALVERIX.VketCloudSDK.Exporter;
using UnityEngine;
using UnityEngine.Video;
using Xunit;
using static ALVERIX.VketCloudSDK.DebugLog.Tests.Project;

namespace ALVERIX.VketCloudSDK.DebugLog.Tests
{
    /// <summary>
    /// SceneSizeReader's figures on files of known sizes.
    /// </summary>
    public class SceneSizeTests
    {
        /// <summary>
        /// One binary megabyte, 1048576 bytes; each expected MB figure is a byte total divided by
        /// this.
        /// </summary>
        private const long MB = 1024 * 1024;

        [Fact]
        public void ProjectAndSceneFiguresComeFromTheFilesAndEverySceneObject()
        {
            // Each test starts from a freshly opened scene, so objects from earlier tests do not
            // leak into the totals.
            OpenScene();
            var project = Pipeline.ProjectPathConfig.GetProjectFolderPath();
            // Removing the project folder first leaves only the two files written below, so the
            // folder size is exactly 1.5 MB + 0.25 MB.
            if (Directory.Exists(project))
            {
                Directory.Delete(project, true);
            }
            WriteFile(project + "/index.html", MB + MB / 2);
            WriteFile(project + "/js/app.js", MB / 4);
            var root = Object(new string('r', 300000));
            Object(new string('c', 300000), root);
            // The third texture asset has its package folder under Library/PackageCache with an
            // @version suffix, so reading its 7000 bytes means resolving that cache path.
            var texture = Texture("Assets/Sizes/wall.png", 3000);
            var packaged = Texture("Packages/com.example.art/floor.png", 5000);
            WriteFile("Library/PackageCache/com.example.stone@1.2.0/Textures/slab.png", 7000);
            var cached = new Texture2D(64, 64, TextureFormat.RGBA32, false);
            UnityEditor.AssetDatabase.CreateAsset(cached, "Packages/com.example.stone/Textures/slab.png");
            Cube("Cube", root);
            // The cube itself stays active, but its parent "Off" is deactivated, so it is inactive
            // in the hierarchy.
            Cube("Hidden", Object("Off")).transform.parent.gameObject.SetActive(false);
            // This cube is active, but its renderer is disabled.
            Cube("Disabled").GetComponent<MeshRenderer>().enabled = false;
            Object("Body").AddComponent<SkinnedMeshRenderer>().sharedMesh = Mesh(100);

            // (1.5 MB + 0.25 MB) / MB = 1.75.
            Assert.Equal(1.75, SceneSizeReader.GetTotalAssetSize());
            // CalcFolderSize returns raw bytes rather than megabytes: 1572864 + 262144 = 1835008.
            Assert.Equal(MB * 7 / 4, SceneSizeReader.CalcFolderSize(project));
            Assert.Equal(1.14, SceneSizeReader.GetTotalSceneMemorySize());
            // Expected paths join the project root with the asset path, using forward slashes even
            // when Root uses backslashes.
            Assert.Equal(Root.Replace('\\', '/') + "/Assets/Sizes/wall.png", SceneSizeReader.GetFullPath(texture));
            Assert.Equal(Root.Replace('\\', '/') + "/Packages/com.example.art/floor.png", SceneSizeReader.GetFullPath(packaged));
            // A texture that was never saved as an asset has no path on disk.
            Assert.Null(SceneSizeReader.GetFullPath(new Texture2D(1, 1, TextureFormat.RGBA32, false)));
            Assert.Equal((3000L, 5000L, 7000L), (SceneSizeReader.GetFileSize(texture), SceneSizeReader.GetFileSize(packaged), SceneSizeReader.GetFileSize(cached)));
            File.Delete("Assets/Sizes/wall.png");
            // A file missing from disk gives a size of 0 rather than an error.
            Assert.Equal(0, SceneSizeReader.GetFileSize(texture));
            // Only the active, rendered cube counts, with its 12 triangles, plus the 100 of the
            // skinned mesh; the hidden and disabled cubes add nothing.
            Assert.Equal(12 + 100, SceneSizeReader.GetTotalTriangles());
        }

        [Fact]
        public void SceneTexturesAddEachSlotAndTheWorldModelFiles()
        {
            OpenScene();
            var material = new Material(Shader.Find("Standard"));
            material.mainTexture = Texture("Assets/Sizes/main.png", MB);
            // Each texture slot on a material is counted on its own, not only mainTexture.
            material.SetTexture("_BumpMap", Texture("Assets/Sizes/bump.png", MB / 2));
            Cube("Cube", material: material);
            var hidden = new Material(Shader.Find("Standard")) { mainTexture = Texture("Assets/Sizes/hidden.png", MB) };
            Cube("Hidden", material: hidden).SetActive(false);
            var skin = new Material(Shader.Find("Unlit/Texture")) { mainTexture = Texture("Assets/Sizes/skin.png", MB / 4) };
            Object("Body").AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { skin };
            Object("Plane").AddComponent<HEOPlane>().textureInJP = Texture("Assets/Sizes/plane.png", MB / 8);

            // Asking for a property the material lacks yields 0.
            Assert.Equal(MB / 2, SceneSizeReader.GetTextureMemory(material, "_BumpMap"));
            Assert.Equal(0, SceneSizeReader.GetTextureMemory(material, "_NoSuchMap"));
            // Main 1 + bump 0.5 + skin 0.25 + plane 0.125 = 1.875, rounded to 1.88; the texture on
            // the inactive cube is excluded.
            Assert.Equal(1.88, SceneSizeReader.GetTextureSize());
            // With no World object in the scene yet, the maximum is 0.
            Assert.Equal(0, SceneSizeReader.GetWorldObjectMaxPngTextureResolution());

            var world = Object("World");
            world.AddComponent<HEOField>().field.filename = "Assets/Sizes/textured.heo";
            WriteFile("Assets/Sizes/textured.heo", MB / 2);
            // The 0.5 MB field file is added to the texture figure: 1.875 + 0.5 = 2.375, shown as
            // 2.38.
            Assert.Equal(2.38, SceneSizeReader.GetTextureSize());

            var shared = new Material(Shader.Find("Standard")) { mainTexture = Texture("Assets/Sizes/shared.png", MB, 512) };
            shared.SetTexture("_DetailAlbedoMap", Texture("Assets/Sizes/detail.jpg", MB, 1024));
            // Both cubes share one material, so each texture is reached twice.
            Cube("Left", world, shared);
            Cube("Right", world, shared);
            Assert.Equal(1024, SceneSizeReader.GetWorldObjectMaxPngTextureResolution());
            // The result is 1.0 and not 2.0, although two cubes use the shared 1 MB texture.
            Assert.Equal(1.0, SceneSizeReader.GetWorldObjectPngTextureSize());
        }

        [Fact]
        public void ModelFiguresFollowFileModeActivityAndTheSearchFolders()
        {
            OpenScene();
            HEOObject Model(string name, FileModeType mode)
            {
                var model = Object(name).AddComponent<HEOObject>();
                model.fileMode = mode;
                return model;
            }
            var heo = Model("Heo", FileModeType.HEO);
            heo.heoOrVrm = Asset(new UnityEngine.Object(), "Assets/Models/heo.heo", MB);
            heo.glb = Asset(new UnityEngine.Object(), "Assets/Models/heo.glb", 2 * MB);
            Model("Glb", FileModeType.GLB).glb = Asset(new UnityEngine.Object(), "Assets/Models/glb.glb", MB / 2);
            Model("Vrm", FileModeType.VRM).vrm = Asset(new UnityEngine.Object(), "Assets/Models/vrm.vrm", MB / 4);
            var emissive = Model("Emissive", FileModeType.Emissive);
            emissive.hrmPng = Asset(new UnityEngine.Object(), "Assets/Models/emissive.png", MB / 8);
            // The HRM name is given as a /data/HRM path, but the file is written under the
            // sample-assets HRM folder, where the reader must look for it.
            emissive.@object.filename_png = "/data/HRM/lamp.hrm";
            WriteFile("Assets/SampleAssets/FileType/3DModel/HRM/lamp.hrm", MB / 2);
            var off = Model("Off", FileModeType.HEO);
            off.heoOrVrm = Asset(new UnityEngine.Object(), "Assets/Models/off.heo", MB);
            // The inactive model reuses the active model's GLB, so that file is reachable from two
            // objects.
            off.glb = heo.glb;
            off.gameObject.SetActive(false);
            Object("Ground").AddComponent<HEOField>().field.filename = "Assets/Models/ground.heo";
            WriteFile("Assets/Models/ground.heo", MB * 3 / 4);

            Assert.Equal(2.88, SceneSizeReader.GetSumOfHEOObjectFileSize());
            Assert.Equal(0.5, SceneSizeReader.GetHrmFileSize());
            // 2 MB from the HEO-mode model plus 0.5 MB from the GLB-mode model; the inactive model
            // adds nothing.
            Assert.Equal(2.5, SceneSizeReader.GetGlbFileSize());
            Assert.Equal(0.25, SceneSizeReader.GetVrmFileSize());
            // 1 MB from the active heo model plus 0.75 MB from the field's ground.heo.
            Assert.Equal(1.75, SceneSizeReader.GetHeoFileSize());
            // Hrm 0.5 + GLB 2.5 + VRM 0.25 + HEO 1.75 = 5.0.
            Assert.Equal(5.0, SceneSizeReader.GetAll3DModelFileSize());
            // The selector picks any asset field; 0.125 MB is rounded to 0.13.
            Assert.Equal(0.13, SceneSizeReader.GetHEOObjectFileSize(model => model.hrmPng, "HRM PNG"));
        }

        [Fact]
        public void WorldFiguresCountOnlyWhatIsUnderAnActiveWorldAndEachFileOnce()
        {
            OpenScene();
            var world = Object("World");
            var field = Object("Field", world);
            field.AddComponent<HEOField>().field.filename = "Assets/World/field.heo";
            WriteFile("Assets/World/field.heo", MB);
            Cube("Floor", field, new Material(Shader.Find("Standard")) { mainTexture = Texture("Assets/World/floor.png", MB / 2) });
            var model = Object("Statue", world).AddComponent<HEOObject>();
            model.heoOrVrm = Asset(new UnityEngine.Object(), "Assets/World/statue.heo", 2 * MB);
            model.glb = Asset(new UnityEngine.Object(), "Assets/World/statue.glb", MB / 2);
            model.vrm = Asset(new UnityEngine.Object(), "Assets/World/statue.vrm", MB / 4);
            model.@object.filename_png = "Assets/World/statue.hrm";
            WriteFile("Assets/World/statue.hrm", MB / 8);
            // This model is not under World, so its 4 MB GLB stays out of every world figure.
            Object("Outside").AddComponent<HEOObject>().glb = Asset(new UnityEngine.Object(), "Assets/World/outside.glb", 4 * MB);
            var music = Object("Music", world).AddComponent<HEOAudio>();
            music.audioClip = Asset(new AudioClip(), "Assets/World/bgm.mp3", MB * 3 / 4);
            var chime = Object("Chime", world).AddComponent<HEOAudio>();
            chime.audioType = HEOAudio.AudioType.SE;
            chime.audioClip = Asset(new AudioClip(), "Assets/World/chime.wav", 5300);
            var screen = Object("Screen", world).AddComponent<HEOVideoTrigger>();
            screen.videoClip = Asset(new VideoClip(), "Assets/World/intro.mp4", 3 * MB);
            // The override clip is counted alongside the trigger's own clip.
            screen.videoTrigger.overrides.Add(new VideoOverride { videoClip = Asset(new VideoClip(), "Assets/World/intro_en.mp4", 5 * MB) });

            Assert.Equal(1.0, SceneSizeReader.GetWorldObjectHeoFilenameOnlySize());
            Assert.Equal(0.5, SceneSizeReader.GetWorldObjectFileSize(heoObject => heoObject.glb, "GLB"));
            // Field 1 + heo 2 + glb 0.5 + vrm 0.25 + hrm 0.125 = 3.875; the third argument makes
            // xUnit compare to 6 decimal places.
            Assert.Equal(3.88, SceneSizeReader.GetWorldObjectAll3DModelFileSize(), 6);
            Assert.Equal(0.5, SceneSizeReader.GetWorldObjectPngTextureSize());
            // (786432 + 5300) / 1048576 ≈ 0.75505, which rounds to 0.76.
            Assert.Equal(0.76, SceneSizeReader.GetWorldObjectAudioFileSize());
            Assert.Equal(5.0, SceneSizeReader.GetWorldObjectMaxVideoFileSize());
            // The trigger clip and its override add up: 3 + 5 = 8.
            Assert.Equal(8.0, SceneSizeReader.GetWorldObjectTotalVideoFileSize());
            Assert.Equal(3.88 + 0.5 + 0.76 + 8.0, SceneSizeReader.GetWorldObjectTotalFileSize(), 6);

            chime.audioClip = Asset(new AudioClip(), "Assets/World/click.wav", 5000);
            // With 5000 bytes instead: 791432 / 1048576 ≈ 0.75477, which rounds to 0.75.
            Assert.Equal(0.75, SceneSizeReader.GetWorldObjectAudioFileSize());

            // Turning off the World root drops every world figure to 0, because its children are
            // no longer active in the hierarchy.
            world.SetActive(false);
            Assert.Equal(0, SceneSizeReader.GetWorldObjectAll3DModelFileSize());
            Assert.Equal(0, SceneSizeReader.GetWorldObjectFileSize(heoObject => heoObject.glb, "GLB"));
            Assert.Equal(0, SceneSizeReader.GetWorldObjectAudioFileSize());
            Assert.Equal(0, SceneSizeReader.GetWorldObjectTotalVideoFileSize());
        }

        [Fact]
        public void AvatarFiguresAddTheHrmAndHemFilesOfActiveAvatarSettings()
        {
            OpenScene();
            var avatar = new AvatarFile { id = "guide", filename_png = "guide.hrm" };
            // The avatar names only guide.hrm, yet the file sits in Assets/Avatars, which the
            // reader must search.
            WriteFile("Assets/Avatars/guide.hrm", MB / 2);
            avatar.emotions.Add(new EmotionBlock { hem = Asset(new UnityEngine.Object(), "Assets/Avatars/smile.hem", MB / 4) });
            avatar.motions.Add(new MotionBlock { hem = Asset(new UnityEngine.Object(), "Assets/Avatars/wave.hem", MB / 8) });
            Object("Avatars").AddComponent<AvatarSetting>().avatars.Add(avatar);
            var spare = Object("Spare");
            // The same avatar on an inactive AvatarSetting must not be counted a second time.
            spare.AddComponent<AvatarSetting>().avatars.Add(avatar);
            spare.SetActive(false);

            Assert.Equal(0.5, SceneSizeReader.GetAvatarsHrmFileSize());
            // Emotion 0.25 + motion 0.125 = 0.375, shown as 0.38.
            Assert.Equal(0.38, SceneSizeReader.GetAvatarSettingHemFileSize());
        }
    }
}

/*
 * Measures how much disk space a Unity scene's content uses, for debug reports, mostly by finding
 * the file on disk behind each asset a component references and adding up byte lengths. Components
 * are collected either across the scene or under the active object named "World", and most scans
 * skip an object only when its own activeSelf flag is off. Model files that are referenced only by
 * a stored name, such as HRM and HEO, are located by trying a fixed list of candidate folders and
 * then a recursive search of the project. Most methods sum bytes and convert once to megabytes
 * rounded to two decimals, while the combined totals add figures that are already rounded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ALVERIX.VketCloudSDK.Builder;
using ALVERIX.VketCloudSDK.Builder.Components;
using ALVERIX.VketCloudSDK.Exporter;
using ALVERIX.VketCloudSDK.Pipeline;
using UnityEditor;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using Material = UnityEngine.Material;
using Object = UnityEngine.Object;
using Scene = UnityEngine.SceneManagement.Scene;
using Texture = UnityEngine.Texture;
using UnityObject = UnityEngine.Object;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    /// <summary>
    /// Holds no state between calls: every method reads the scene and the disk again when it is
    /// called, so a result reflects the scene at that moment, and calling a method again repeats
    /// its whole search.
    /// </summary>
    public static class SceneSizeReader
    {

        /// <summary>
        /// プロジェクトフォルダー全体の容量取得
        /// </summary>
        public static double GetTotalAssetSize()
        {
            // プロジェクトフォルダー
            var folderPath = ProjectPathConfig.GetProjectFolderPath();

            // Walks the whole folder tree and adds every file's byte length. For example, files of
            // 1,048,576 and 524,288 bytes give 1,572,864 bytes, which the conversion below reports
            // as 1.5 MB.
            var totalAssetFolderSize = CalcFolderSize(folderPath);

            return FormatBytesToMB(totalAssetFolderSize);
        }
        
        /// <summary>
        /// シーン全体のメモリーサイズ取得
        /// </summary>
        public static double GetTotalSceneMemorySize()
        {
            // Only the objects of the active scene are measured, so other loaded scenes are not
            // included.
            var sizeInBytes = 0L;
            var currentScene = SceneManager.GetActiveScene();
            var rootObjects = currentScene.GetRootGameObjects();

            foreach (var rootObject in rootObjects)
            {
                // Each root's figure already covers its whole subtree, inactive children included,
                // so the roots are simply added together.
                sizeInBytes += GetObjectSizeInBytes(rootObject);
            }

            return FormatBytesToMB(sizeInBytes);
        }

        /// <summary>
        /// フォルダー容量取得
        /// </summary>
        public static long CalcFolderSize(string path)
        {
            var info = new DirectoryInfo(path);
            // The folder's existence is not checked here. If the folder is missing, DirectoryInfo
            // throws when its contents are listed, and that exception reaches the caller.
            return GetDirectrySize(info);
        }

        /// <summary>
        /// Recursive depth-first sum: the files directly in the folder are counted first, then each
        /// subfolder's own total is added. Nothing is caught here, so an unreadable subfolder ends
        /// the whole calculation with an exception instead of being skipped.
        /// </summary>
        public static long GetDirectrySize(DirectoryInfo info)
        {
            var size = 0L;
            foreach (var fi in info.GetFiles())
            {
                size += fi.Length;
            }

            foreach (var di in info.GetDirectories())
            {
                size += GetDirectrySize(di);
            }

            return size;
        }

        /// <summary>
        /// フルパスを取得（Packagesフォルダにも対応）
        /// </summary>
        public static string GetFullPath(UnityObject asset)
        {
            // AssetDatabase returns a project-relative path that begins with "Assets" or with
            // "Packages" followed by the package name. An object that is not a saved asset gives
            // an empty string, which makes this method return null.
            var relativePath = UnityEditor.AssetDatabase.GetAssetPath(asset);
            if (string.IsNullOrEmpty(relativePath))
            {
                return null;
            }

            string fullPath = null;
            // Example: "Assets/Tex/a.png" becomes Application.dataPath, which in the Editor ends
            // in "/Assets", followed by "/Tex/a.png". The result is the absolute path of the same
            // file.
            if (relativePath.StartsWith("Assets"))
            {
                // Assetsフォルダ直下の場合
                fullPath = Application.dataPath + relativePath.Substring("Assets".Length);
            }
            else if (relativePath.StartsWith("Packages"))
            {
                // Packagesフォルダ直下の場合: a package that is not embedded in the project lies in its
                // own folder elsewhere, which the package manager resolves.
                var package = UnityEditor.PackageManager.PackageInfo.FindForAssetPath(relativePath);
                // When package info is found, the part of the path after the package's own asset
                // path is appended to the package's resolved folder on disk. When no package info
                // is found, the whole relative path is appended to the project folder, which is
                // the data path with "/Assets" removed.
                fullPath = package != null
                    ? package.resolvedPath + relativePath.Substring(package.assetPath.Length)
                    : Application.dataPath.Replace("/Assets", "") + "/" + relativePath;
            }
            else
            {
                // A path under neither root gives null, and every caller in this class treats null
                // as a size of 0.
                return null;
            }

            // Return the normalized path separated by "/"
            return fullPath.Replace('\\', '/');
        }

        /// <summary>
        /// ファイルサイズ取得
        /// </summary>
        public static long GetFileSize(UnityObject unityObject)
        {
            // Unity's overloaded equality also makes destroyed objects compare equal to null, so a
            // destroyed object gives 0 as well.
            if (unityObject == null)
            {
                return 0;
            }

            // Each failed step returns 0: no asset path, a path outside Assets and Packages, or no
            // file at the resolved location. Callers therefore cannot tell a missing file from an
            // empty one.
            var filePath = GetFullPath(unityObject);
            if (string.IsNullOrEmpty(filePath))
            {
                return 0;
            }

            var fileInfo = new FileInfo(filePath);
            if (!fileInfo.Exists)
            {
                return 0;
            }

            return fileInfo.Length;
        }

        /// <summary>
        /// Despite its name, this returns the on-disk size of the texture file bound to the given
        /// material property, not the texture's memory use. It gives 0 for a null material, an
        /// empty property name, a property the shader lacks, an empty texture slot, or a texture
        /// with no file that can be resolved.
        /// </summary>
        public static long GetTextureMemory(Material mat, string texturePropertyName)
        {
            if (mat == null || string.IsNullOrEmpty(texturePropertyName)) return 0L;

            if (mat.HasProperty(texturePropertyName))
            {
                var texture = mat.GetTexture(texturePropertyName);
                if (texture != null)
                {
                    var assetPath = GetFullPath(texture);
                    if (string.IsNullOrEmpty(assetPath)) return 0L;
                    var info = new FileInfo(assetPath);
                    if (!info.Exists) return 0L;
                    return info.Length;
                }
            }

            return 0L;
        }

        /// <summary>
        /// 全HEOObjectファイルサイズ取得
        /// </summary>
        public static double GetSumOfHEOObjectFileSize()
        {
            // Every object under every root is visited, active or not, because the recursive
            // helper below has no active check.
            var scene = SceneManager.GetActiveScene();
            var rootObjects = scene.GetRootGameObjects();
            if (rootObjects == null)
                return 0.0;

            var totalSize = 0L;

            foreach (var rootObject in rootObjects)
            {
                if (rootObject == null) continue;

                // The running total is passed by reference, so the whole recursion adds straight
                // into this single counter.
                GetHEOObjectFileSize(rootObject, ref totalSize);
            }

            return FormatBytesToMB(totalSize);
        }

        /// <summary>
        /// 再帰的に全HEOObjectコンポーネントをチェックしてファイルサイズを合計する基底メソッド
        /// </summary>
        private static void GetHEOObjectFileSize(GameObject gameObject, ref long TotalSize)
        {
            // Only a component on the object itself is read, and at most one file is counted per
            // object, chosen by the object's fileMode.
            var heoObject = gameObject.GetComponent<HEOObject>();
            if (heoObject != null)
            {
                var fileMode = heoObject.fileMode;
                var filePath = string.Empty;

                // fileMode picks exactly one asset field. Any other mode, or a null field, leaves
                // filePath empty, and nothing is added. Example: an object in VRM mode with both
                // heoOrVrm and vrm set counts only the vrm file.
                switch (fileMode)
                {
                    case FileModeType.HEO:
                        if (heoObject.heoOrVrm != null)
                            filePath = AssetDatabase.GetAssetPath(heoObject.heoOrVrm);
                        break;
                    case FileModeType.VRM:
                        if (heoObject.vrm != null)
                            filePath = AssetDatabase.GetAssetPath(heoObject.vrm);
                        break;
                    case FileModeType.Emissive:
                        if (heoObject.hrmPng != null)
                            filePath = AssetDatabase.GetAssetPath(heoObject.hrmPng);
                        break;
                    case FileModeType.GLB:
                        if (heoObject.glb != null)
                            filePath = AssetDatabase.GetAssetPath(heoObject.glb);
                        break;
                }

                if (filePath != string.Empty)
                {
                    // filePath is the project-relative AssetDatabase path, so FileInfo resolves it
                    // against the process working directory, which in the Unity Editor is the
                    // project folder.
                    var fileInfo = new FileInfo(filePath);
                    if (fileInfo.Exists)
                    {
                        var fileSize = fileInfo.Length;
                        TotalSize += fileSize;
                    }
                }
            }

            // 子オブジェクトを再帰的に処理
            for (var i = 0; i < gameObject.transform.childCount; i++)
            {
                // Children are walked by index whatever their active state, so inactive branches
                // count too.
                var childTransform = gameObject.transform.GetChild(i);
                if (childTransform != null)
                {
                    GetHEOObjectFileSize(childTransform.gameObject, ref TotalSize);
                }
            }
        }


        /// <summary>
        /// テクスチャ合計サイズ取得
        /// </summary>
        public static double GetTextureSize()
        {
            // Bytes are collected across all the sections below and converted to megabytes once at
            // the end. Textures are not de-duplicated: a texture used by two materials, or a
            // material shared by two renderers, is added every time it is met.
            var totalSize = 0L;

            // メッシュ
            foreach (var meshRenderer in DebugLogDataHelper.GetAllComponentsInScene<MeshRenderer>())
            {
                var tmp = meshRenderer.GetComponent<MeshRenderer>();
                // Objects named exactly "Preview" are skipped. Only the object's own activeSelf is
                // checked, so a renderer under an inactive parent still counts.
                if (tmp.gameObject.name == "Preview") continue;
                if (!tmp || !tmp.gameObject.activeSelf) continue;
                foreach (var mat in tmp.sharedMaterials)
                {
                    // Materials whose shader has no _MainTex property are skipped entirely, their
                    // other maps included. Materials with no main texture assigned are skipped as
                    // well.
                    if (mat == null || !mat.HasProperty("_MainTex")) continue;

                    // カラーマップのテクスチャ容量
                    if (!mat || !mat.mainTexture) continue;
                    // The main texture is measured by its file size. Each of the seven
                    // standard-shader maps below adds 0 when the shader lacks the property or the
                    // slot is empty.
                    totalSize += GetFileSize(mat.mainTexture);

                    // その他テクスチャ容量
                    totalSize += GetTextureMemory(mat, "_MetallicGlossMap");
                    totalSize += GetTextureMemory(mat, "_BumpMap");
                    totalSize += GetTextureMemory(mat, "_ParallaxMap");
                    totalSize += GetTextureMemory(mat, "_OcclusionMap");
                    totalSize += GetTextureMemory(mat, "_DetailMask");
                    totalSize += GetTextureMemory(mat, "_DetailAlbedoMap");
                    totalSize += GetTextureMemory(mat, "_DetailNormalMap");
                }
            }

            // スキンメッシュ
            foreach (var skinnedMeshRenderer in DebugLogDataHelper.GetAllComponentsInScene<SkinnedMeshRenderer>())
            {
                var tmp = skinnedMeshRenderer.GetComponent<SkinnedMeshRenderer>();
                if (tmp.gameObject.name == "Preview") continue;
                if (!tmp || !tmp.gameObject.activeSelf) continue;
                foreach (var mat in tmp.sharedMaterials)
                {
                    // Unlike the MeshRenderer loop, this one only checks that mainTexture is set
                    // and does not ask for the _MainTex property by name.
                    if (mat == null || mat.mainTexture == null) continue;

                    // カラーマップのテクスチャ容量
                    if (!mat.mainTexture) continue;
                    totalSize += GetFileSize(mat.mainTexture);

                    // その他テクスチャ容量
                    totalSize += GetTextureMemory(mat, "_MetallicGlossMap");
                    totalSize += GetTextureMemory(mat, "_BumpMap");
                    totalSize += GetTextureMemory(mat, "_ParallaxMap");
                    totalSize += GetTextureMemory(mat, "_OcclusionMap");
                    totalSize += GetTextureMemory(mat, "_DetailMask");
                    totalSize += GetTextureMemory(mat, "_DetailAlbedoMap");
                    totalSize += GetTextureMemory(mat, "_DetailNormalMap");
                }
            }

            // HEOプレーン
            foreach (var heoPlane in DebugLogDataHelper.GetAllComponentsInScene<HEOPlane>())
            {
                var tmp = heoPlane.GetComponent<HEOPlane>();
                if (!tmp || !tmp.gameObject.activeSelf) continue;

                // Both language textures are added when set, so a plane that has the same image in
                // both slots adds its size twice.
                if (tmp.textureInJP) totalSize += GetFileSize(tmp.textureInJP);
                if (tmp.textureInEN) totalSize += GetFileSize(tmp.textureInEN);
            }

            // HEO背景
            foreach (var heoBgTexture in DebugLogDataHelper.GetAllComponentsInScene<HEOBackgroundTexture>())
            {
                var tmp = heoBgTexture.GetComponent<HEOBackgroundTexture>();
                if (!tmp || !tmp.gameObject.activeSelf) continue;

                if (tmp.texture) totalSize += GetFileSize(tmp.texture);
            }

            // ネームプレート
            foreach (var heoNameplate in DebugLogDataHelper.GetAllComponentsInScene<HEONameplate>())
            {
                var tmp = heoNameplate.GetComponent<HEONameplate>();
                // A nameplate component is skipped when its own object is inactive or its list is
                // null or empty.
                if (!tmp || !tmp.gameObject.activeSelf || tmp.nameplate == null || tmp.nameplate.Count == 0) continue;

                foreach (var nameplate in tmp.nameplate)
                {
                    // 画像ネームプレートの場合
                    if (nameplate.type == "image")
                    {
                        // Only entries whose type string is "image" and that are NameplateImage
                        // instances with a texture add a size. Other nameplate types add nothing.
                        if (nameplate is NameplateImage imageNameplate && imageNameplate.texture != null)
                        {
                            totalSize += GetFileSize(imageNameplate.texture);
                        }
                    }
                }
            }

            // ActionTrigger
            foreach (var heoActionTrigger in DebugLogDataHelper.GetAllComponentsInScene<HEOActionTrigger>())
            {
                var tmp = heoActionTrigger.GetComponent<HEOActionTrigger>();
                if (!tmp || !tmp.gameObject.activeSelf || tmp.actionTrigger == null ||
                    tmp.actionTrigger.actions.Count == 0) continue;

                foreach (var action in tmp.actionTrigger.actions)
                {
                    // Two action kinds carry textures: a comic viewer, which has a list where
                    // every non-null page is added, and a generic window state, which has a single
                    // texture. Both the type string and the runtime class have to match for an
                    // action to count.
                    if (action.type == "opencomicviewer" && action is OpenComicViewer comicAction)
                    {
                        if (comicAction.Textures != null)
                        {
                            foreach (var texture in comicAction.Textures)
                            {
                                if (texture != null)
                                {
                                    totalSize += GetFileSize(texture);
                                }
                            }
                        }
                    }
                    else if (action.type == "SetGenericWindowState" && action is SetGenericWindowState windowAction)
                    {
                        if (windowAction.texture != null)
                        {
                            totalSize += GetFileSize(windowAction.texture);
                        }
                    }
                }
            }

            // エリア
            foreach (var heoAreacollider in DebugLogDataHelper.GetAllComponentsInScene<HEOAreacollider>())
            {
                var tmp = heoAreacollider.GetComponent<HEOAreacollider>();
                // Area colliders are scanned in both their enter and leave action lists, using the
                // same two texture-carrying action kinds as the trigger loop above. A texture that
                // appears in both lists is counted twice.
                if (!tmp || !tmp.gameObject.activeSelf || tmp.areacollider == null) continue;

                // OnEnter
                if (tmp.areacollider.actions.Count > 0)
                {
                    foreach (var action in tmp.areacollider.actions)
                    {
                        if (action.type == "opencomicviewer" && action is OpenComicViewer comicAction)
                        {
                            if (comicAction.Textures != null)
                            {
                                foreach (var texture in comicAction.Textures)
                                {
                                    if (texture != null)
                                    {
                                        totalSize += GetFileSize(texture);
                                    }
                                }
                            }
                        }
                        else if (action.type == "SetGenericWindowState" && action is SetGenericWindowState windowAction)
                        {
                            if (windowAction.texture != null)
                            {
                                totalSize += GetFileSize(windowAction.texture);
                            }
                        }
                    }
                }

                // OnLeave
                if (tmp.areacollider.leaveactions.Count > 0)
                {
                    foreach (var action in tmp.areacollider.leaveactions)
                    {
                        if (action.type == "opencomicviewer" && action is OpenComicViewer comicAction)
                        {
                            if (comicAction.Textures != null)
                            {
                                foreach (var texture in comicAction.Textures)
                                {
                                    if (texture != null)
                                    {
                                        totalSize += GetFileSize(texture);
                                    }
                                }
                            }
                        }
                        else if (action.type == "SetGenericWindowState" && action is SetGenericWindowState windowAction)
                        {
                            if (windowAction.texture != null)
                            {
                                totalSize += GetFileSize(windowAction.texture);
                            }
                        }
                    }
                }
            }

            // アバター画像
            foreach (var avatarSetting in DebugLogDataHelper.GetAllComponentsInScene<AvatarSetting>())
            {
                var tmp = avatarSetting.GetComponent<AvatarSetting>();
                // For each non-null avatar, thumbnail and en_thumbnail are each added when set.
                if (!tmp || !tmp.gameObject.activeSelf || tmp.avatars == null) continue;

                foreach (var avatar in tmp.avatars)
                {
                    if (avatar == null) continue;

                    if (avatar.thumbnail != null)
                    {
                        totalSize += GetFileSize(avatar.thumbnail);
                    }

                    if (avatar.en_thumbnail != null)
                    {
                        totalSize += GetFileSize(avatar.en_thumbnail);
                    }
                }
            }

            // Worldオブジェクト配下のHEO/HRMファイルサイズを合計に加算
            var worldObject = GameObject.Find("World");
            // This block runs only when an active object named "World" exists, because
            // GameObject.Find returns active objects only.
            if (worldObject != null)
            {
                // HEOファイルサイズを加算（filename）
                var worldHeoOrVrmSize = ConvertMBToBytes(GetWorldObjectHeoFilenameOnlySize());
                // The filename-only HEO size comes back in megabytes already rounded to two
                // decimals and is turned back into bytes, so the amount added is approximate.
                // Example: a file of about 1.234 MB reports 1.23, which becomes 1,289,748 bytes.
                totalSize += worldHeoOrVrmSize;

                // HRMファイルサイズを加算
                var worldHrmSizeMB = GetWorldObjectHrmFileSize(worldObject);
                // The HRM figure goes through the same megabyte-to-byte round trip before it is
                // added.
                var worldHrmSize = ConvertMBToBytes(worldHrmSizeMB);
                totalSize += worldHrmSize;
            }

            return FormatBytesToMB(totalSize);
        }

        /// <summary>
        /// 総ポリゴン数取得
        /// </summary>
        public static int GetTotalTriangles()
        {
            // Each use of a mesh is counted again: two objects sharing a 1,000-triangle mesh add
            // 2,000.
            var totalTriangles = 0;
            var currentScene = SceneManager.GetActiveScene();
            var rootObjects = currentScene.GetRootGameObjects();

            foreach (var rootObject in rootObjects)
            {
                // MeshRendererのポリゴン数を取得
                var meshRenderers = rootObject.GetComponentsInChildren<MeshRenderer>(false);
                // GetComponentsInChildren with false already leaves out objects that are inactive
                // in the hierarchy. The checks below also leave out disabled renderers.
                foreach (var meshRenderer in meshRenderers)
                {
                    if (meshRenderer.gameObject.activeSelf == false || meshRenderer.enabled == false) continue;

                    var meshFilter = meshRenderer.GetComponent<MeshFilter>();
                    if (meshFilter && meshFilter.sharedMesh && meshFilter.sharedMesh != null)
                    {
                        // triangles holds three vertex indices per triangle across all submeshes,
                        // so a quad with 6 indices counts as 2 triangles.
                        totalTriangles += meshFilter.sharedMesh.triangles.Length / 3;
                    }
                }

                // SkinnedMeshRendererのポリゴン数を取得  
                var skinnedMeshRenderers = rootObject.GetComponentsInChildren<SkinnedMeshRenderer>(false);
                foreach (var skinnedMeshRenderer in skinnedMeshRenderers)
                {
                    if (skinnedMeshRenderer.gameObject.activeSelf == false || skinnedMeshRenderer.enabled == false)
                        continue;

                    if (skinnedMeshRenderer.sharedMesh != null)
                    {
                        // Skinned meshes are read from their sharedMesh directly, with no
                        // MeshFilter involved.
                        totalTriangles += skinnedMeshRenderer.sharedMesh.triangles.Length / 3;
                    }
                }
            }

            return totalTriangles;
        }

        /// <summary>
        /// オブジェクト単位でのメモリーサイズ取得
        /// </summary>
        private static long GetObjectSizeInBytes(GameObject obj)
        {
            // Measures the runtime memory of the root GameObject and of every object below it as
            // the Profiler reports each. The assets they use are not added here.
            return obj.GetComponentsInChildren<Transform>(true).Sum(child => Profiler.GetRuntimeMemorySizeLong(child.gameObject));
        }

        /// <summary>
        /// HRMファイルサイズ取得
        /// </summary>
        public static double GetHrmFileSize()
        {
            // HRM files are found through the name stored in each HEOObject's
            // @object.filename_png. That name has to end in ".hrm" for any lookup below to resolve
            // it.
            var totalSize = 0L;

            try
            {
                // HEOObjectコンポーネントを検索
                var heoObjects = DebugLogDataHelper.GetAllComponentsInScene<HEOObject>();
                if (heoObjects != null)
                {
                    foreach (var heoObject in heoObjects)
                    {
                        if (heoObject == null) continue;

                        var tmp = heoObject.GetComponent<HEOObject>();
                        // Only the object's own active flag is tested, so a component under an
                        // inactive parent can still count.
                        if (tmp == null || !tmp.gameObject.activeSelf) continue;

                        // EmissiveModeのデータがない場合は処理しない
                        if (tmp.@object == null || string.IsNullOrEmpty(tmp.@object.filename_png)) continue;


                        // These fallback names are tried only when the direct lookup finds
                        // nothing, in this order: the bare file name in the SDK package's HRM
                        // folder, the bare file name in the sample assets HRM folder, then the
                        // stored string again.
                        var candidatePaths = new[]
                        {
                            "Packages/com.alverix.vketcloudsdk/PackageResources/data/HRM/" +
                            Path.GetFileName(tmp.@object.filename_png),
                            "Assets/SampleAssets/FileType/3DModel/HRM/" + Path.GetFileName(tmp.@object.filename_png),
                            tmp.@object.filename_png
                        };

                        // The direct lookup already tries a fixed set of folders and ends with a
                        // recursive search of the project. That recursive search runs again for
                        // each object whose file is not in one of the fixed folders.
                        var hrmFilePath = GetHrmFilePath(tmp.@object.filename_png);
                        if (!string.IsNullOrEmpty(hrmFilePath))
                        {
                            var hrmFileSize = GetHrmFileSizeByPath(hrmFilePath);
                            totalSize += hrmFileSize;
                        }
                        else
                        {
                            // The first candidate that resolves is used and ends the loop, so one
                            // object adds at most one file.
                            foreach (var candidatePath in candidatePaths)
                            {
                                var tryResolve = GetHrmFilePath(candidatePath);
                                if (!string.IsNullOrEmpty(tryResolve))
                                {
                                    var hrmFileSize = GetHrmFileSizeByPath(tryResolve);
                                    totalSize += hrmFileSize;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception stops the scan of the remaining objects, but the bytes summed so
                // far are still returned, because the return sits outside the try.
                Debug.LogWarning("HRMファイルサイズ取得中にエラーが発生しました: " + e.Message);
            }

            return FormatBytesToMB(totalSize);
        }

        /// <summary>
        /// HRMファイルパス取得（Packagesフォルダ対応）
        /// </summary>
        private static string GetHrmFilePath(string filenamePng)
        {
            // The shared resolver rejects, with null, any name that does not end in ".hrm". The
            // comparison is case-sensitive.
            return ResolveAssetFilePath(filenamePng, ".hrm");
        }


        private static string GetHeoFilePath(string filename)
        {
            // Same resolver with ".heo": a name must end in that exact lowercase suffix, or null
            // is returned without any search.
            return ResolveAssetFilePath(filename, ".heo");
        }

        /// <summary>
        /// HRMファイルパス取得（Packagesフォルダ対応）
        /// </summary>
        private static string GetHrmFilePathOld(string filenamePng)
        {
            // Resolves an HRM path with the same search order as the shared resolver, but logs
            // every step and every candidate. The order is: the name relative to the project
            // folder, relative to Assets, the fixed HRM folders, the project folder, the Assets
            // folder, and finally a recursive search.
            Debug.Log($"[HRM Debug] GetHrmFilePath開始 - 入力パス: '{filenamePng}'");

            if (string.IsNullOrEmpty(filenamePng))
            {
                Debug.LogWarning("[HRM Debug] filename_pngが null または空文字です");
                return null;
            }

            // filename_pngが.hrm拡張子で終わっていない場合は処理しない
            if (!filenamePng.EndsWith(".hrm"))
            {
                Debug.LogWarning("[HRM Debug] filename_pngが.hrmで終わっていません: '" + filenamePng + "'");
                return null;
            }

            // パス区切り文字を正規化
            var normalizedPath = filenamePng.Replace('\\', '/');
            Debug.Log($"[HRM Debug] 正規化されたfilename_png: '{normalizedPath}'");

            // プロジェクトルートパス取得
            var projectPath = Application.dataPath.Replace("/Assets", "").Replace('\\', '/');
            Debug.Log($"[HRM Debug] プロジェクトパス: '{projectPath}'");

            // 複数の方法でHRMファイルを検索
            var searchPaths = new List<string>();

            // 1. MainDirの下のassetsフォルダからの相対パス（例: "/assets/MainDir/xxx.hrm"）
            if (normalizedPath.StartsWith("/"))
            {
                // projectPath + normalizedPath（Assets除外）
                searchPaths.Add(projectPath + normalizedPath);
            }
            else
            {
                // The leading slash decides whether a separator is added, so
                // "/assets/MainDir/a.hrm" and "assets/MainDir/a.hrm" both become the project
                // folder followed by "/assets/MainDir/a.hrm".
                searchPaths.Add(projectPath + "/" + normalizedPath);
            }

            // 2. プロジェクトルートからの相対パス
            searchPaths.Add(System.IO.Path.Combine(Application.dataPath, normalizedPath.TrimStart('/')));

            // 3. 特定のサンプルアセットフォルダからファイル名のみで検索
            var fileNameOnly = System.IO.Path.GetFileName(normalizedPath);
            // From here on only the file name is kept, so a file with that name in one of these
            // fixed folders is accepted even when the stored directory differs.
            searchPaths.Add(System.IO.Path.Combine(Application.dataPath, "SampleAssets/FileType/3DModel/HRM",
                fileNameOnly));
            searchPaths.Add(System.IO.Path.Combine(projectPath, "Assets/SampleAssets/FileType/3DModel/HRM",
                fileNameOnly));
            searchPaths.Add(System.IO.Path.Combine(projectPath,
                "Packages/com.alverix.vketcloudsdk/PackageResources/data/HRM", fileNameOnly));

            // 4. プロジェクトルートから直接検索
            searchPaths.Add(System.IO.Path.Combine(projectPath, fileNameOnly));

            // 5. Assetsフォルダから直接ファイル名検索
            searchPaths.Add(System.IO.Path.Combine(Application.dataPath, fileNameOnly));

            foreach (var path in searchPaths)
            {
                var normalizedTestPath = path.Replace('\\', '/');
                Debug.Log($"[HRM Debug] 候補パスチェック: '{normalizedTestPath}'");

                // Each candidate is tried with forward slashes, then with the platform separator,
                // and the first path that exists ends the search.
                if (File.Exists(normalizedTestPath))
                {
                    Debug.Log($"[HRM Debug] HRMファイルが見つかりました: '{normalizedTestPath}'");
                    return normalizedTestPath;
                }

                // OS依存の区切り文字でも試す
                var osPath = normalizedTestPath.Replace('/', System.IO.Path.DirectorySeparatorChar);
                if (File.Exists(osPath))
                {
                    Debug.Log($"[HRM Debug] OS形式パスでHRMファイルが見つかりました: '{osPath}'");
                    return osPath;
                }
            }

            // 最後の手段: プロジェクト内を再帰的に検索
            var fileName = System.IO.Path.GetFileName(normalizedPath);
            Debug.Log($"[HRM Debug] プロジェクト内を再帰的に検索: '{fileName}'");

            // The recursive search returns the first file with that name anywhere outside the
            // folders it skips. When several files share the name, the result depends on the order
            // in which folders are listed.
            var foundPath = SearchFileRecursively(projectPath, fileName);
            if (!string.IsNullOrEmpty(foundPath))
            {
                Debug.Log($"[HRM Debug] 再帰検索でHRMファイルが見つかりました: '{foundPath}'");
                return foundPath;
            }

            Debug.LogWarning($"[HRM Debug] HRMファイルが見つかりませんでした: '{filenamePng}'");
            return null;
        }

        /// <summary>
        /// ファイルを再帰的に検索する
        /// </summary>
        private static string SearchFileRecursively(string rootPath, string fileName)
        {
            try
            {
                // Depth-first: the files directly in a folder are checked before any subfolder,
                // and the first match is returned. fileName is passed to GetFiles as a search
                // pattern, so a "*" or "?" in it works as a wildcard.
                if (!Directory.Exists(rootPath))
                    return null;

                // まず直接のファイルを検索
                var directFiles = Directory.GetFiles(rootPath, fileName, SearchOption.TopDirectoryOnly);
                if (directFiles.Length > 0)
                    return directFiles[0];

                // サブディレクトリを再帰検索（ただし除外パターンをチェック）
                var directories = Directory.GetDirectories(rootPath);
                foreach (var dir in directories)
                {
                    // Folders whose names start with "." and folders named Library, Temp or obj
                    // are not entered.
                    var dirName = Path.GetFileName(dir);

                    // 除外するディレクトリパターン
                    if (dirName.StartsWith(".") || dirName == "Library" || dirName == "Temp" || dirName == "obj")
                        continue;

                    // Each recursive call has its own try, so an error inside one subfolder is
                    // logged and that branch returns null, while this level goes on to the next
                    // folder.
                    var result = SearchFileRecursively(dir, fileName);
                    if (!string.IsNullOrEmpty(result))
                        return result;
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning($"[HRM Debug] 再帰検索中にエラー: {e.Message}");
            }

            return null;
        }

        /// <summary>
        /// HRMファイルパスからファイルサイズを取得
        /// </summary>
        private static long GetHrmFileSizeByPath(string filePath)
        {
            try
            {
                // Gives 0 when the file does not exist or when reading its length throws. Any
                // error is logged and not rethrown.
                if (File.Exists(filePath))
                {
                    var fileInfo = new FileInfo(filePath);
                    return fileInfo.Length;
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning($"HRMファイルサイズ取得エラー: {filePath} - {e.Message}");
            }

            return 0;
        }

        /// <summary>
        /// GLBファイルサイズ取得
        /// </summary>
        public static double GetGlbFileSize()
        {
            // Adds up the files behind the glb field of every active HEOObject in the scene,
            // whatever that object's fileMode is.
            return GetHEOObjectFileSize(heoObject => heoObject.glb, "GLB");
        }

        /// <summary>
        /// VRMファイルサイズ取得
        /// </summary>
        public static double GetVrmFileSize()
        {
            // Adds up the files behind the vrm field of every active HEOObject in the scene,
            // whatever that object's fileMode is.
            return GetHEOObjectFileSize(heoObject => heoObject.vrm, "VRM");
        }

        /// <summary>
        /// HEOファイルサイズ取得（heoObjectの直接参照用）
        /// HEO形式、VRM形式、HRM形式（直接参照）、GLB形式のいずれかの形式で参照されているファイルのサイズを合計する
        /// </summary>
        public static double GetHeoFileSize()
        {
            // Sums two sources. The first is each active HEOObject's heoOrVrm asset, measured
            // through its asset path. The second is each active HEOField's filename string,
            // located by the shared resolver. The three counters only feed the log line.
            var totalSize = 0L;
            var heoObjectCount = 0;
            var heoFileFoundCount = 0;
            var fieldCount = 0;

            try
            {
                // HEOObjectコンポーネントから検索
                var heoObjects = DebugLogDataHelper.GetAllComponentsInScene<HEOObject>();
                if (heoObjects != null)
                {
                    foreach (var heoObject in heoObjects)
                    {
                        if (heoObject == null) continue;

                        var tmp = heoObject.GetComponent<HEOObject>();
                        if (tmp == null || !tmp.gameObject.activeSelf) continue;

                        // heoOrVrmフィールドがnullの場合は処理しない
                        if (tmp.heoOrVrm == null) continue;

                        heoObjectCount++;

                        // heoOrVrmフィールドのファイルサイズを取得
                        var heoFileSize = GetFileSize(tmp.heoOrVrm);
                        // A size of 0 means the file could not be measured, so it is neither
                        // counted as found nor added.
                        if (heoFileSize > 0)
                        {
                            heoFileFoundCount++;
                            totalSize += heoFileSize;
                        }
                    }
                }

                // HEOFieldコンポーネント配下のheoファイルも検索
                var heoFields = DebugLogDataHelper.GetAllComponentsInScene<HEOField>();
                if (heoFields != null)
                {
                    foreach (var heoField in heoFields)
                    {
                        if (heoField == null) continue;

                        var tmp = heoField.GetComponent<HEOField>();
                        if (tmp == null || !tmp.gameObject.activeSelf) continue;

                        // fieldとfilenamesが設定されていない場合は処理しない
                        if (tmp.field == null || string.IsNullOrEmpty(tmp.field.filename)) continue;

                        fieldCount++;

                        // The filename must end in ".heo" to resolve. Unlike the HEOObject branch,
                        // a resolved path counts as found before its size is read, so a 0-byte
                        // file still raises the count.
                        var heoFilePath = GetHeoFilePath(tmp.field.filename);
                        if (!string.IsNullOrEmpty(heoFilePath))
                        {
                            heoFileFoundCount++;
                            var heoFileSize = GetHeoFileSizeByPath(heoFilePath);
                            totalSize += heoFileSize;
                        }
                    }
                }

                Debug.Log($"[HEO Debug] 検索結果 - HEOObjectの数: {heoObjectCount}, HEOFieldの数: {fieldCount}, " +
                          $"有効なHEOファイル数: {heoFileFoundCount}, 総容量: {FormatBytesToMB(totalSize)}MB");
            }
            catch (Exception e)
            {
                Debug.LogWarning("HEOファイルサイズ取得中にエラーが発生しました: " + e.Message);
            }

            // If an exception stops the scan, the bytes summed before it are still returned.
            return FormatBytesToMB(totalSize);
        }

        /// <summary>
        /// HEOファイルパスからファイルサイズを取得
        /// </summary>
        private static long GetHeoFileSizeByPath(string filePath)
        {
            // Works like the HRM size lookup, but also logs the size found and writes a warning
            // when the file is absent. It gives 0 in both failure cases.
            Debug.Log($"[HEO FileSize Debug] HEOファイルサイズ取得開始: '{filePath}'");
            try
            {
                if (File.Exists(filePath))
                {
                    var fileInfo = new FileInfo(filePath);
                    var fileSize = fileInfo.Length;
                    Debug.Log($"[HEO FileSize Debug] HEOファイルサイズ: {fileSize} bytes ({FormatBytesToMB(fileSize)}MB)");
                    return fileSize;
                }
                else
                {
                    Debug.LogWarning($"[HEO FileSize Debug] HEOファイルが存在しません: {filePath}");
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning($"[HEO FileSize Debug] HEOファイルサイズ取得エラー: {filePath} - {e.Message}");
            }

            return 0;
        }

        /// <summary>
        /// 3Dモデルファイルの合計サイズ取得（HRM, GLB, VRM, HEO形式を合計）
        /// </summary>
        public static double GetAll3DModelFileSize()
        {
            // Each part is rounded to two decimals before the parts are added, so the total is a
            // sum of rounded figures. A file referenced through two of these fields, for example
            // both glb and vrm, is counted once in each part.
            var hrmSize = GetHrmFileSize();
            var glbSize = GetGlbFileSize();
            var vrmSize = GetVrmFileSize();
            var heoSize = GetHeoFileSize();

            var totalSize = hrmSize + glbSize + vrmSize + heoSize;

            Debug.Log(
                $"[3DModel Debug] 総容量内訳: HRM={hrmSize}MB, GLB={glbSize}MB, VRM={vrmSize}MB, HEO={heoSize}MB, 合計={totalSize}MB");

            return totalSize;
        }

        /// <summary>
        /// Worldオブジェクト配下の3Dモデルファイルの合計サイズ取得（HRM, GLB, VRM, HEO形式を合計）
        /// </summary>
        public static double GetWorldObjectAll3DModelFileSize()
        {
            // worldオブジェクトを取得
            var worldObject = GameObject.Find("World");
            // GameObject.Find only sees active objects, so an inactive or absent World gives 0.0
            // with a warning.
            if (worldObject == null)
            {
                Debug.LogWarning("[World Debug] Worldオブジェクトが見つかりません");
                return 0.0;
            }

            // Worldオブジェクト配下のHRM, GLB, VRMファイルサイズを合計
            var hrmSize = GetWorldObjectHrmFileSize(worldObject);
            // GLB and VRM use the World-scoped generic helper, which counts the glb or vrm field
            // of every HEOObject below World whose own object is active.
            var glbSize = GetWorldObjectFileSize(heoObject => heoObject.glb, "GLB");
            var vrmSize = GetWorldObjectFileSize(heoObject => heoObject.vrm, "VRM");

            // Worldオブジェクト配下のHEOファイルサイズをfilenameフィールド（HEOField）とheoOrVrmフィールド（HEOObject）から取得
            var heoSizeFilenameOnly = GetWorldObjectHeoFilenameOnlySize(); // HEOFieldのfilenameからのみ
            // The two HEO parts read different sources, HEOField filenames and HEOObject heoOrVrm
            // assets, and are added together. A file named by a field and also referenced by an
            // object is therefore counted twice.
            var heoSizeHeoOrVrmOnly = GetWorldObjectHeoFileSize(worldObject); // HEOObjectのheoOrVrmからのみ
            var worldHeoSizeMB = heoSizeFilenameOnly + heoSizeHeoOrVrmOnly;

            // As in the scene-wide total, each part is already rounded before they are added.
            var totalWorldSize = hrmSize + glbSize + vrmSize + worldHeoSizeMB;

            Debug.Log(
                $"[World 3DModel Debug] Worldオブジェクト配下の総容量内訳: HRM={hrmSize}MB, GLB={glbSize}MB, VRM={vrmSize}MB, HEO合計={worldHeoSizeMB}MB (filename={heoSizeFilenameOnly}MB + heoOrVrm={heoSizeHeoOrVrmOnly}MB), 総合計={totalWorldSize}MB");

            return totalWorldSize;
        }

        /// <summary>
        /// Worldオブジェクト配下のHRMファイルサイズ取得
        /// </summary>
        private static double GetWorldObjectHrmFileSize(GameObject worldObject)
        {
            // Unlike the scene-wide HRM sum, this one has no fallback candidate list. An object
            // whose filename_png does not resolve through the shared resolver adds nothing.
            var totalSize = 0L;

            try
            {
                // Worldオブジェクト配下のHEOObjectコンポーネントを検索
                var heoObjects = worldObject.GetComponentsInChildren<HEOObject>(true);
                if (heoObjects != null)
                {
                    foreach (var heoObject in heoObjects)
                    {
                        // Descendants are collected including inactive ones, then each is filtered
                        // by its own activeSelf. An active object under an inactive parent is
                        // therefore counted.
                        if (heoObject == null || !heoObject.gameObject.activeSelf) continue;

                        // EmissiveModeのデータがない場合は処理しない
                        if (heoObject.@object == null || string.IsNullOrEmpty(heoObject.@object.filename_png)) continue;


                        var hrmFilePath = GetHrmFilePath(heoObject.@object.filename_png);
                        if (!string.IsNullOrEmpty(hrmFilePath))
                        {
                            var hrmFileSize = GetHrmFileSizeByPath(hrmFilePath);
                            totalSize += hrmFileSize;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("World HRMファイルサイズ取得中にエラーが発生しました: " + e.Message);
            }

            return FormatBytesToMB(totalSize);
        }

        /// <summary>
        /// Worldオブジェクト配下のHEOファイルサイズ取得（heoOrVrmフィールド用）
        /// HEO形式、VRM形式、HRM形式（直接参照）、GLB形式のいずれかの形式で参照されているファイルのサイズを合計する
        /// </summary>
        private static double GetWorldObjectHeoFileSize(GameObject worldObject)
        {
            // Only heoOrVrm assets are measured here, through their AssetDatabase paths. For each
            // HEOObject below World, the log records its name, active state and file size.
            var totalSize = 0L;
            var heoObjectCount = 0;
            var heoFileFoundCount = 0;

            try
            {
                // Worldオブジェクト配下のHEOObjectコンポーネントから検索
                var heoObjects = worldObject.GetComponentsInChildren<HEOObject>(true);
                // Only HEOObject references are summed here; HEOField filenames are the
                // filename-only total's.
                Debug.Log($"[World HEO Debug] HEOObject検索開始 - HEOObject総数: {heoObjects?.Length ?? 0}");

                if (heoObjects != null)
                {
                    foreach (var heoObject in heoObjects)
                    {
                        if (heoObject == null) continue;

                        Debug.Log(
                            $"[World HEO Debug] HEOObject検査: {heoObject.gameObject.name}, アクティブ: {heoObject.gameObject.activeSelf}");

                        if (!heoObject.gameObject.activeSelf) continue;

                        // heoOrVrmフィールドがnullの場合は処理しない
                        Debug.Log(
                            $"[World HEO Debug] heoOrVrmファイルチェック: {(heoObject.heoOrVrm != null ? heoObject.heoOrVrm.name : "null")}");
                        if (heoObject.heoOrVrm == null) continue;

                        heoObjectCount++;

                        // heoOrVrmフィールドのファイルサイズを取得
                        var heoFileSize = GetFileSize(heoObject.heoOrVrm);
                        Debug.Log(
                            $"[World HEO Debug] HEOファイル(heoOrVrm): {heoObject.heoOrVrm.name}, サイズ: {heoFileSize} bytes ({FormatBytesToMB(heoFileSize)}MB)");

                        // As in the scene-wide version, a size of 0 marks a file that could not be
                        // measured, and it is neither counted nor added.
                        if (heoFileSize > 0)
                        {
                            heoFileFoundCount++;
                            totalSize += heoFileSize;
                        }
                    }
                }

                Debug.Log(
                    $"[World HEO Debug] 検索結果 - HEOObjectの数: {heoObjectCount}, 有効なHEOファイル数: {heoFileFoundCount}, 総容量: {FormatBytesToMB(totalSize)}MB");
            }
            catch (Exception e)
            {
                Debug.LogWarning("World HEOファイルサイズ取得中にエラーが発生しました: " + e.Message);
            }

            return FormatBytesToMB(totalSize);
        }

        /// <summary>
        /// Worldオブジェクト配下のHEOFieldコンポーネントのfilenameフィールドのファイルサイズを取得
        /// </summary>
        public static double GetWorldObjectHeoFilenameOnlySize()
        {
            // World is looked up again here because the method is public and can be called on its
            // own, not only from the World totals.
            try
            {
                var worldObject = GameObject.Find("World");
                if (worldObject == null)
                {
                    return 0.0;
                }

                var totalSize = 0L;
                var heoFields = worldObject.GetComponentsInChildren<HEOField>(true);

                foreach (var heoField in heoFields)
                {
                    if (heoField == null) continue;

                    // This filter uses activeInHierarchy, so a field under an inactive parent is
                    // skipped, unlike the activeSelf checks used elsewhere in this class.
                    if (heoField.field?.filename != null && heoField.gameObject.activeInHierarchy)
                    {
                        var filename = heoField.field.filename;
                        // ファイル名が .heo で終わっていない場合は処理しない
                        if (!filename.EndsWith(".heo"))
                        {
                            continue;
                        }

                        // The ".heo" suffix is checked just above and again inside the resolver,
                        // so names such as "stage.HEO" or "stage.heo.bak" are never measured.
                        var heoFilePath = GetHeoFilePath(filename);
                        if (!string.IsNullOrEmpty(heoFilePath))
                        {
                            var fileSize = GetHeoFileSizeByPath(heoFilePath);
                            totalSize += fileSize;
                        }
                    }
                }

                return FormatBytesToMB(totalSize);
            }
            catch (System.Exception e)
            {
                // Any exception throws away the partial total and returns 0.0, whereas most other
                // scans in this class keep what they had summed.
                Debug.LogError($"[GetWorldObjectHeoFilenameOnlySize] エラー: {e.Message}");
                return 0.0;
            }
        }

        /// <summary>
        /// シーン上のAvatarSettingに設定されているアバターのHRMファイルサイズ取得（AvatarFileのfilename_pngから取得）
        /// </summary>
        public static double GetAvatarsHrmFileSize()
        {
            // Scans AvatarSetting components across the whole scene, not only under World, and
            // adds the HRM file named by each avatar's filename_png.
            var totalSize = 0L;

            try
            {
                // シーン上のAvatarSettingコンポーネントを検索
                var avatarSettings = DebugLogDataHelper.GetAllComponentsInScene<AvatarSetting>();
                Debug.Log(
                    $"[Avatars HRM Debug] AvatarSetting検索開始 - AvatarSetting総数: {avatarSettings?.Count() ?? 0}");

                if (avatarSettings != null)
                {
                    foreach (var avatarSetting in avatarSettings)
                    {
                        if (avatarSetting == null) continue;

                        // The component is fetched again from its own object before use, and only
                        // that object's own active flag is tested.
                        var tmp = avatarSetting.GetComponent<AvatarSetting>();
                        if (tmp == null || !tmp.gameObject.activeSelf) continue;

                        Debug.Log(
                            $"[Avatars HRM Debug] AvatarSetting検査: {tmp.gameObject.name}, アクティブ: {tmp.gameObject.activeSelf}");

                        // avatarsフィールドをチェック
                        if (tmp.avatars != null && tmp.avatars.Count > 0)
                        {
                            Debug.Log($"[Avatars HRM Debug] avatars数: {tmp.avatars.Count}");

                            foreach (var avatar in tmp.avatars)
                            {
                                if (avatar == null) continue;

                                Debug.Log($"[Avatars HRM Debug] アバター検査: ID={avatar.id}");

                                // AvatarFileのfilename_pngからHRMファイルを取得
                                if (!string.IsNullOrEmpty(avatar.filename_png))
                                {
                                    Debug.Log($"[Avatars HRM Debug] filename_png: '{avatar.filename_png}'");
                                    // Resolution needs a name ending in ".hrm" and falls back to a
                                    // recursive search by file name, so the file can be found in a
                                    // folder other than the one the stored name points to.
                                    var hrmFilePath = GetHrmFilePath(avatar.filename_png);
                                    if (!string.IsNullOrEmpty(hrmFilePath))
                                    {
                                        var hrmFileSize = GetHrmFileSizeByPath(hrmFilePath);
                                        totalSize += hrmFileSize;
                                        Debug.Log(
                                            $"[Avatars HRM Debug] HRMファイル: {avatar.filename_png}, サイズ: {hrmFileSize} bytes ({FormatBytesToMB(hrmFileSize)}MB)");
                                    }
                                    else
                                    {
                                        Debug.LogWarning(
                                            $"[Avatars HRM Debug] HRMファイルが見つかりません: {avatar.filename_png}");
                                    }
                                }
                                else
                                {
                                    Debug.Log($"[Avatars HRM Debug] filename_pngが設定されていません");
                                }
                            }
                        }
                        else
                        {
                            Debug.Log($"[Avatars HRM Debug] avatarsフィールドが空またはnullです");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("avatarsフィールドHRMファイルサイズ取得中にエラーが発生しました: " + e.Message);
            }

            return FormatBytesToMB(totalSize);
        }

        /// <summary>
        /// Worldオブジェクト配下のPNGテクスチャの最大解像度取得（再帰的処理付き）
        /// </summary>
        public static int GetWorldObjectMaxPngTextureResolution()
        {
            // Returns the longest side in pixels of any Texture2D bound to a shader texture
            // property on active renderers below World, so a 2048x1024 texture counts as 2048. The
            // file type of a texture does not affect the maximum.
            var maxResolution = 0;
            var textureCount = 0;
            var pngCount = 0;

            try
            {
                // worldオブジェクトを取得
                var worldObject = GameObject.Find("World");
                if (worldObject == null)
                {
                    Debug.LogWarning("[World PNG Resolution Debug] Worldオブジェクトが見つかりません");
                    return 0;
                }

                Debug.Log($"[World PNG Resolution Debug] 検索開始 - Worldオブジェクト: {worldObject.name}");

                // Worldオブジェクト配下のすべてのマテリアルを取得
                var meshRenderers = worldObject.GetComponentsInChildren<MeshRenderer>(true);
                Debug.Log($"[World PNG Resolution Debug] MeshRenderer総数: {meshRenderers?.Length ?? 0}");

                if (meshRenderers != null)
                {
                    foreach (var meshRenderer in meshRenderers)
                    {
                        // Renderers are collected including inactive objects, then filtered by
                        // each object's own activeSelf.
                        if (meshRenderer == null || !meshRenderer.gameObject.activeSelf) continue;

                        Debug.Log($"[World PNG Resolution Debug] MeshRenderer検査: {meshRenderer.gameObject.name}");

                        // マテリアルを取得
                        if (meshRenderer.sharedMaterials != null)
                        {
                            foreach (var material in meshRenderer.sharedMaterials)
                            {
                                if (material != null)
                                {
                                    var materialMaxResolution =
                                        CheckMaterialForMaxPngResolution(material, ref textureCount, ref pngCount);
                                    if (materialMaxResolution > maxResolution)
                                    {
                                        maxResolution = materialMaxResolution;
                                        Debug.Log(
                                            $"[World PNG Resolution Debug] 新しい最大解像度発見: {maxResolution}px (マテリアル: {material.name})");
                                    }
                                }
                            }
                        }
                    }
                }

                // SkinnedMeshRendererも処理
                var skinnedMeshRenderers = worldObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                Debug.Log($"[World PNG Resolution Debug] SkinnedMeshRenderer総数: {skinnedMeshRenderers?.Length ?? 0}");

                if (skinnedMeshRenderers != null)
                {
                    foreach (var skinnedMeshRenderer in skinnedMeshRenderers)
                    {
                        if (skinnedMeshRenderer == null || !skinnedMeshRenderer.gameObject.activeSelf) continue;

                        Debug.Log(
                            $"[World PNG Resolution Debug] SkinnedMeshRenderer検査: {skinnedMeshRenderer.gameObject.name}");

                        // マテリアルを取得
                        if (skinnedMeshRenderer.sharedMaterials != null)
                        {
                            foreach (var material in skinnedMeshRenderer.sharedMaterials)
                            {
                                if (material != null)
                                {
                                    var materialMaxResolution =
                                        CheckMaterialForMaxPngResolution(material, ref textureCount, ref pngCount);
                                    if (materialMaxResolution > maxResolution)
                                    {
                                        maxResolution = materialMaxResolution;
                                        Debug.Log(
                                            $"[World PNG Resolution Debug] 新しい最大解像度発見: {maxResolution}px (マテリアル: {material.name})");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("World PNG解像度取得中にエラーが発生しました: " + e.Message);
            }

            return maxResolution;
        }

        /// <summary>
        /// マテリアル内のPNGテクスチャの最大解像度をチェック
        /// </summary>
        private static int CheckMaterialForMaxPngResolution(Material material, ref int textureCount, ref int pngCount)
        {
            var maxResolution = 0;
            // Walks every property the shader declares, through the Editor's ShaderUtil, instead
            // of a fixed list of names, so custom texture slots are included.
            var shader = material.shader;
            var propertyCount = UnityEditor.ShaderUtil.GetPropertyCount(shader);

            for (var i = 0; i < propertyCount; i++)
            {
                if (UnityEditor.ShaderUtil.GetPropertyType(shader, i) ==
                    UnityEditor.ShaderUtil.ShaderPropertyType.TexEnv)
                {
                    var propertyName = UnityEditor.ShaderUtil.GetPropertyName(shader, i);
                    // The cast gives null for textures that are not Texture2D, such as cubemaps or
                    // render textures, and those are skipped.
                    var texture = material.GetTexture(propertyName) as Texture2D;

                    if (texture != null)
                    {
                        textureCount++;

                        // 解像度を計算（幅と高さの最大値を使用）
                        var resolution = Mathf.Max(texture.width, texture.height);

                        // アセットパスを取得して画像ファイルかどうかチェック
                        var assetPath = UnityEditor.AssetDatabase.GetAssetPath(texture);

                        Debug.Log(
                            $"[World Texture Debug] テクスチャ発見: {texture.name}, 解像度: {texture.width}x{texture.height}, パス: {assetPath}");

                        // A texture counts toward the maximum before its extension is looked at,
                        // so a texture with no asset file can still set it. The check below only
                        // raises pngCount, for paths ending in .png, .jpg, .jpeg or .tga.
                        if (resolution > maxResolution)
                        {
                            maxResolution = resolution;
                        }

                        if (!string.IsNullOrEmpty(assetPath))
                        {
                            if (assetPath.ToLower().EndsWith(".png") || assetPath.ToLower().EndsWith(".jpg") ||
                                assetPath.ToLower().EndsWith(".jpeg") || assetPath.ToLower().EndsWith(".tga"))
                            {
                                pngCount++;
                            }
                        }
                    }
                }
            }

            return maxResolution;
        }

        /// <summary>
        /// Worldオブジェクト配下のPNGテクスチャファイルサイズ取得（再帰的処理付き）
        /// </summary>
        public static double GetWorldObjectPngTextureSize()
        {
            // Sums the file sizes of .png textures used by active renderers below World.
            // processedTextures lasts for the whole call, so each asset path is measured at most
            // once, however many materials or renderers use it.
            var totalSize = 0L;
            var textureCount = 0;
            var pngCount = 0;
            var processedTextures = new HashSet<string>(); // 重複ファイルの除去用

            try
            {
                // worldオブジェクトを取得
                var worldObject = GameObject.Find("World");
                if (worldObject == null)
                {
                    Debug.LogWarning("[World PNG Size Debug] Worldオブジェクトが見つかりません");
                    return 0.0;
                }

                Debug.Log($"[World PNG Size Debug] 検索開始 - Worldオブジェクト: {worldObject.name}");

                // Worldオブジェクト配下のすべてのマテリアルを取得
                var meshRenderers = worldObject.GetComponentsInChildren<MeshRenderer>(true);
                Debug.Log($"[World PNG Size Debug] MeshRenderer総数: {meshRenderers?.Length ?? 0}");

                if (meshRenderers != null)
                {
                    foreach (var meshRenderer in meshRenderers)
                    {
                        if (meshRenderer == null || !meshRenderer.gameObject.activeSelf) continue;

                        Debug.Log($"[World PNG Size Debug] MeshRenderer検査: {meshRenderer.gameObject.name}");

                        // マテリアルを取得
                        if (meshRenderer.sharedMaterials != null)
                        {
                            foreach (var material in meshRenderer.sharedMaterials)
                            {
                                if (material != null)
                                {
                                    // The shared set is passed in, so de-duplication spans all
                                    // materials and both kinds of renderer.
                                    var textureSize = CheckMaterialForPngSize(material, processedTextures,
                                        ref textureCount, ref pngCount);
                                    totalSize += textureSize;
                                }
                            }
                        }
                    }
                }

                // SkinnedMeshRendererも処理
                var skinnedMeshRenderers = worldObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                Debug.Log($"[World PNG Size Debug] SkinnedMeshRenderer総数: {skinnedMeshRenderers?.Length ?? 0}");

                if (skinnedMeshRenderers != null)
                {
                    foreach (var skinnedMeshRenderer in skinnedMeshRenderers)
                    {
                        if (skinnedMeshRenderer == null || !skinnedMeshRenderer.gameObject.activeSelf) continue;

                        Debug.Log(
                            $"[World PNG Size Debug] SkinnedMeshRenderer検査: {skinnedMeshRenderer.gameObject.name}");

                        // マテリアルを取得
                        if (skinnedMeshRenderer.sharedMaterials != null)
                        {
                            foreach (var material in skinnedMeshRenderer.sharedMaterials)
                            {
                                if (material != null)
                                {
                                    var textureSize = CheckMaterialForPngSize(material, processedTextures,
                                        ref textureCount, ref pngCount);
                                    totalSize += textureSize;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("World PNGサイズ取得中にエラーが発生しました: " + e.Message);
            }

            return FormatBytesToMB(totalSize);
        }

        /// <summary>
        /// マテリアル内のPNGテクスチャサイズをチェック
        /// </summary>
        private static long CheckMaterialForPngSize(Material material, HashSet<string> processedTextures,
            ref int textureCount, ref int pngCount)
        {
            // Only these fixed property names are examined, so textures in other shader slots are
            // not seen here.
            var totalSize = 0L;

            // マテリアルで使用可能なテクスチャプロパティ名を取得
            string[] texturePropertyNames =
            {
                "_MainTex", "_BaseMap", "_DiffuseMap", "_BumpMap", "_NormalMap",
                "_MetallicGlossMap", "_MetallicMap", "_SpecGlossMap", "_OcclusionMap",
                "_ParallaxMap", "_EmissionMap", "_DetailAlbedoMap", "_DetailNormalMap", "_DetailMask"
            };

            foreach (var texturePropertyName in texturePropertyNames)
            {
                if (material.HasProperty(texturePropertyName))
                {
                    var texture = material.GetTexture(texturePropertyName) as Texture2D;
                    if (texture != null)
                    {
                        textureCount++;

                        // アセットパスを取得
                        var assetPath = UnityEditor.AssetDatabase.GetAssetPath(texture);
                        Debug.Log($"[World PNG Size Debug] テクスチャチェック: {texture.name}, パス: {assetPath}");

                        // A path is recorded as processed before its extension is checked, so a
                        // non-PNG path is also recorded and skipped whenever it is met again.
                        // Example: a.png used as both _MainTex and _EmissionMap of one material is
                        // added once.
                        if (!string.IsNullOrEmpty(assetPath) && !processedTextures.Contains(assetPath))
                        {
                            processedTextures.Add(assetPath);

                            // PNGファイルをチェック
                            if (assetPath.ToLower().EndsWith(".png"))
                            {
                                // The extension test is case-insensitive, so "Tex.PNG" counts as a
                                // PNG.
                                pngCount++;

                                // ファイルサイズを取得
                                var fileSize = GetFileSize(texture);
                                totalSize += fileSize;

                                Debug.Log(
                                    $"[World PNG Size Debug] PNGテクスチャ: {texture.name}, サイズ: {fileSize} bytes ({FormatBytesToMB(fileSize)}MB)");
                            }
                        }
                    }
                }
            }

            return totalSize;
        }

        /// <summary>
        /// Worldオブジェクト配下のオーディオファイルサイズ取得
        /// </summary>
        public static double GetWorldObjectAudioFileSize()
        {
            // Here World comes from DebugLogDataHelper.GetWorldObject rather than GameObject.Find.
            // GetComponentsInChildren without an argument leaves out components on inactive
            // objects.
            var totalSize = 0L;

            try
            {
                Debug.Log($"[Audio Debug] World配下のオーディオファイル検索を開始");

                // worldオブジェクト配下から探索
                var worldObject = DebugLogDataHelper.GetWorldObject();
                if (worldObject != null)
                {
                    Debug.Log($"[Audio Debug] Worldオブジェクトが見つかりました: {worldObject.name}");

                    // Worldオブジェクト配下のすべてのHEOAudioコンポーネントを検索
                    var heoAudios = worldObject.GetComponentsInChildren<HEOAudio>();
                    Debug.Log($"[Audio Debug] 見つかったHEOAudioコンポーネント数: {heoAudios.Length}");

                    foreach (var heoAudio in heoAudios)
                    {
                        if (heoAudio?.audioClip != null)
                        {
                            // Every clip is added whatever its audioType; the type only decides
                            // which log line is written. A clip referenced by two components is
                            // counted twice.
                            var audioSize = GetFileSize(heoAudio.audioClip);
                            totalSize += audioSize;

                            if (heoAudio.audioType == HEOAudio.AudioType.BGM)
                            {
                                Debug.Log(
                                    $"[Audio Debug] BGMファイル: {heoAudio.audioClip.name}, サイズ: {audioSize} bytes ({FormatBytesToMB(audioSize)}MB)");
                            }
                            else if (heoAudio.audioType == HEOAudio.AudioType.SE)
                            {
                                Debug.Log(
                                    $"[Audio Debug] SEファイル: {heoAudio.audioClip.name}, サイズ: {audioSize} bytes ({FormatBytesToMB(audioSize)}MB)");
                            }
                        }
                        else
                        {
                            if (heoAudio != null)
                                Debug.Log(
                                    $"[Audio Debug] AudioClipがnullのHEOAudioコンポーネント: {heoAudio.gameObject.name}");
                        }
                    }
                }
                else
                {
                    Debug.LogWarning($"[Audio Debug] Worldオブジェクトが見つかりません");
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError($"[Audio Debug] エラーが発生しました: {e.Message}\n{e.StackTrace}");
            }

            return FormatBytesToMB(totalSize);
        }

        /// <summary>
        /// Worldオブジェクト配下のビデオファイルの最大容量取得
        /// </summary>
        public static double GetWorldObjectMaxVideoFileSize()
        {
            // Returns the size in megabytes of the largest single video file below World. It looks
            // at each HEOVideoTrigger's own clip and at the clips in its overrides, and compares
            // the rounded figures. Both counters go up together for each clip and are only logged.
            var maxSize = 0.0;
            var videoCount = 0;
            var fileCount = 0;

            try
            {
                Debug.Log($"[Video Debug] World配下のビデオファイル検索を開始");

                // worldオブジェクト配下から探索
                var worldObject = DebugLogDataHelper.GetWorldObject();
                if (worldObject != null)
                {
                    Debug.Log($"[Video Debug] Worldオブジェクトが見つかりました: {worldObject.name}");

                    // Worldオブジェクト配下のすべてのHEOVideoTriggerコンポーネントを検索
                    var videoTriggers = worldObject.GetComponentsInChildren<HEOVideoTrigger>();
                    Debug.Log($"[Video Debug] 見つかったHEOVideoTriggerコンポーネント数: {videoTriggers.Length}");

                    foreach (var videoTrigger in videoTriggers)
                    {
                        // ビデオタイプのファイルのみ処理
                        if (videoTrigger?.videoClip != null)
                        {
                            fileCount++;
                            var videoSize = GetFileSize(videoTrigger.videoClip);
                            // Sizes are converted before they are compared, so files under 5,243
                            // bytes all compare as 0.0 and never replace the starting maximum.
                            var videoMB = FormatBytesToMB(videoSize);

                            if (videoMB > maxSize)
                            {
                                maxSize = videoMB;
                            }

                            videoCount++;
                            Debug.Log(
                                $"[Video Debug] ビデオファイル: {videoTrigger.videoClip.name}, サイズ: {videoSize} bytes ({videoMB}MB)");
                        }
                        else
                        {
                            if (videoTrigger != null)
                                Debug.Log(
                                    $"[Video Debug] VideoClipがnullのHEOVideoTriggerコンポーネント: {videoTrigger.gameObject.name}");
                        }

                        // overridesのビデオファイルも処理
                        if (videoTrigger?.videoTrigger?.overrides != null)
                        {
                            // Override clips are checked even when the trigger's own clip is null.
                            foreach (var overrideItem in videoTrigger.videoTrigger.overrides)
                            {
                                if (overrideItem?.videoClip != null)
                                {
                                    fileCount++;
                                    var overrideSize = GetFileSize(overrideItem.videoClip);
                                    var overrideMB = FormatBytesToMB(overrideSize);

                                    if (overrideMB > maxSize)
                                    {
                                        maxSize = overrideMB;
                                    }

                                    videoCount++;
                                    Debug.Log(
                                        $"[Video Debug] ビデオファイル(Override): {overrideItem.videoClip.name}, サイズ: {overrideSize} bytes ({overrideMB}MB)");
                                }
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogWarning($"[Video Debug] Worldオブジェクトが見つかりません");
                }

                Debug.Log($"[Video Debug] 総ファイル数: {fileCount}, ビデオファイル数: {videoCount}");
                Debug.Log($"[Video Debug] 計算された最大ビデオ容量: {maxSize}MB");
            }
            catch (System.Exception e)
            {
                Debug.LogError($"[Video Debug] エラーが発生しました: {e.Message}\n{e.StackTrace}");
            }

            return maxSize;
        }

        /// <summary>
        /// Worldオブジェクト配下のビデオファイルの全ての容量の合計ファイルサイズを取得
        /// </summary>
        public static double GetWorldObjectTotalVideoFileSize()
        {
            // Adds per-file megabyte figures that are already rounded, so small files can drop out
            // of the total. Example: three files of 5,242 bytes each add 0.0, although together
            // they come to about 0.015 MB.
            var totalSize = 0.0;
            var videoCount = 0;
            var fileCount = 0;

            try
            {
                Debug.Log($"[Video Total Debug] World配下のビデオファイル合計容量計算を開始");

                // worldオブジェクト配下から探索
                var worldObject = DebugLogDataHelper.GetWorldObject();
                if (worldObject != null)
                {
                    Debug.Log($"[Video Total Debug] Worldオブジェクトが見つかりました: {worldObject.name}");

                    // Worldオブジェクト配下のすべてのHEOVideoTriggerコンポーネントを検索
                    var videoTriggers = worldObject.GetComponentsInChildren<HEOVideoTrigger>();
                    Debug.Log($"[Video Total Debug] 見つかったHEOVideoTriggerコンポーネント数: {videoTriggers.Length}");

                    foreach (var videoTrigger in videoTriggers)
                    {
                        // ビデオタイプのファイルのみ処理
                        if (videoTrigger?.videoClip != null)
                        {
                            fileCount++;
                            var videoSize = GetFileSize(videoTrigger.videoClip);
                            var videoMB = FormatBytesToMB(videoSize);
                            totalSize += videoMB; // 合計に加算

                            videoCount++;
                            Debug.Log(
                                $"[Video Total Debug] ビデオファイル: {videoTrigger.videoClip.name}, サイズ: {videoSize} bytes ({videoMB}MB)");
                        }
                        else
                        {
                            if (videoTrigger != null)
                                Debug.Log($"[Video Total Debug] VideoClipがnullのHEOVideoTriggerコンポーネント: {videoTrigger.gameObject.name}");
                        }

                        // overridesのビデオファイルも処理
                        if (videoTrigger?.videoTrigger?.overrides != null)
                        {
                            foreach (var overrideItem in videoTrigger.videoTrigger.overrides)
                            {
                                if (overrideItem?.videoClip != null)
                                {
                                    fileCount++;
                                    var overrideSize = GetFileSize(overrideItem.videoClip);
                                    var overrideMB = FormatBytesToMB(overrideSize);
                                    totalSize += overrideMB; // 合計に加算

                                    videoCount++;
                                    Debug.Log(
                                        $"[Video Total Debug] ビデオファイル(Override): {overrideItem.videoClip.name}, サイズ: {overrideSize} bytes ({overrideMB}MB)");
                                }
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogWarning($"[Video Total Debug] Worldオブジェクトが見つかりません");
                }

                Debug.Log($"[Video Total Debug] 総ファイル数: {fileCount}, ビデオファイル数: {videoCount}");
                Debug.Log($"[Video Total Debug] 計算されたビデオの合計容量: {totalSize}MB");
            }
            catch (System.Exception e)
            {
                Debug.LogError($"[Video Total Debug] エラーが発生しました: {e.Message}\n{e.StackTrace}");
            }

            return totalSize;
        }

        /// <summary>
        /// World全体の総容量を取得（World配下の全ファイルの合計容量とアバターファイルの合計容量）
        /// </summary>
        public static double GetWorldObjectTotalFileSize()
        {
            var totalSize = 0.0;

            try
            {
                // Adds six megabyte figures that are computed independently, in this order: World
                // 3D models, World PNG textures, World audio, World video, then avatar HRM and
                // avatar HEM. If anything here throws, the figures added before the failure are
                // still returned.
                Debug.Log($"[World Total Size Debug] World配下の全ファイル容量計算を開始");

                // 各ファイルタイプの容量を計算して合計
                var model3DSize = GetWorldObjectAll3DModelFileSize();
                totalSize += model3DSize;
                Debug.Log($"[World Total Size Debug] 3Dモデルファイル容量: {model3DSize}MB");

                var textureSize = GetWorldObjectPngTextureSize();
                totalSize += textureSize;
                Debug.Log($"[World Total Size Debug] PNGテクスチャファイル容量: {textureSize}MB");

                var audioSize = GetWorldObjectAudioFileSize();
                totalSize += audioSize;
                Debug.Log($"[World Total Size Debug] オーディオファイル容量: {audioSize}MB");

                var videoSize = GetWorldObjectTotalVideoFileSize();
                totalSize += videoSize;
                Debug.Log($"[World Total Size Debug] ビデオファイル容量: {videoSize}MB");

                // avatarsのHRMファイルサイズを計算
                var avatarHrmSize = GetAvatarsHrmFileSize();
                // The avatar figures are not limited to World, so an AvatarSetting elsewhere in
                // the scene still adds to this World total.
                totalSize += avatarHrmSize;
                Debug.Log($"[World Total Size Debug] アバターHRMファイル容量: {avatarHrmSize}MB");

                // アバター設定のHEMファイルサイズを計算
                var avatarHemSize = GetAvatarSettingHemFileSize();
                totalSize += avatarHemSize;
                Debug.Log($"[World Total Size Debug] アバターHEMファイル容量: {avatarHemSize}MB");

                Debug.Log($"[World Total Size Debug] ==========================================");
                Debug.Log($"[World Total Size Debug] World配下の総ファイル容量内訳:");
                Debug.Log($"[World Total Size Debug] - 3Dモデル: {model3DSize}MB");
                Debug.Log($"[World Total Size Debug] - テクスチャ: {textureSize}MB");
                Debug.Log($"[World Total Size Debug] - オーディオ: {audioSize}MB");
                Debug.Log($"[World Total Size Debug] - ビデオ: {videoSize}MB");
                Debug.Log($"[World Total Size Debug] - アバターHRM: {avatarHrmSize}MB");
                Debug.Log($"[World Total Size Debug] - アバターHEM: {avatarHemSize}MB");
                Debug.Log($"[World Total Size Debug] - 合計: {totalSize}MB");
                Debug.Log($"[World Total Size Debug] ==========================================");
            }
            catch (System.Exception e)
            {
                Debug.LogError($"[World Total Size Debug] エラーが発生しました: {e.Message}\n{e.StackTrace}");
            }

            return totalSize;
        }

        /// <summary>
        /// アバター設定のHEMファイルサイズ取得
        /// AvatarSettingコンポーネント配下のAvatarFileクラスに含まれているEmotionBlock、MotionBlockのHEMファイルを取得
        /// </summary>
        public static double GetAvatarSettingHemFileSize()
        {
            // For every avatar of each active AvatarSetting, the hem asset of every emotion and
            // every motion is measured through its asset path. A hem shared by several entries is
            // added each time.
            var totalSize = 0L;

            try
            {
                // シーン上のAvatarSettingコンポーネントを検索
                var avatarSettings = DebugLogDataHelper.GetAllComponentsInScene<AvatarSetting>();
                Debug.Log(
                    $"[Avatar HEM Debug] AvatarSetting検索開始 - AvatarSetting総数: {avatarSettings?.Count() ?? 0}");

                if (avatarSettings != null)
                {
                    foreach (var avatarSetting in avatarSettings)
                    {
                        if (avatarSetting == null) continue;

                        var tmp = avatarSetting.GetComponent<AvatarSetting>();
                        if (tmp == null || !tmp.gameObject.activeSelf) continue;

                        Debug.Log($"[Avatar HEM Debug] AvatarSetting検査: {tmp.gameObject.name}");

                        // avatarsフィールドをチェック
                        if (tmp.avatars != null && tmp.avatars.Count > 0)
                        {
                            Debug.Log($"[Avatar HEM Debug] avatars数: {tmp.avatars.Count}");

                            foreach (var avatar in tmp.avatars)
                            {
                                if (avatar == null) continue;

                                Debug.Log($"[Avatar HEM Debug] アバター検査: ID={avatar.id}");

                                // AvatarFileのemotionsからHEMファイルを取得
                                if (avatar.emotions != null)
                                {
                                    Debug.Log(
                                        $"[Avatar HEM Debug] AvatarFile emotions数: {avatar.emotions.Count}");

                                    foreach (var customEmotion in avatar.emotions)
                                    {
                                        if (customEmotion?.hem != null)
                                        {
                                            var hemFileSize = GetFileSize(customEmotion.hem);
                                            totalSize += hemFileSize;
                                            Debug.Log(
                                                $"[Avatar HEM Debug] EmotionHEMファイル: {customEmotion.hem.name}, サイズ: {hemFileSize} bytes ({FormatBytesToMB(hemFileSize)}MB)");
                                        }
                                    }
                                }

                                // AvatarFileのMotionBlockのHEMファイルを取得
                                if (avatar.motions != null)
                                {
                                    Debug.Log($"[Avatar HEM Debug] AvatarFile motions数: {avatar.motions.Count}");

                                    foreach (var motionBlock in avatar.motions)
                                    {
                                        if (motionBlock?.hem != null)
                                        {
                                            var hemFileSize = GetFileSize(motionBlock.hem);
                                            totalSize += hemFileSize;
                                            Debug.Log(
                                                $"[Avatar HEM Debug] MotionHEMファイル: {motionBlock.hem.name}, サイズ: {hemFileSize} bytes ({FormatBytesToMB(hemFileSize)}MB)");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("アバター設定HEMファイルサイズ取得中にエラーが発生しました: " + e.Message);
            }

            return FormatBytesToMB(totalSize);
        }

        /// <summary>
        /// Material内のテクスチャプロパティからテクスチャサイズを取得
        /// </summary>
        private static long GetMaterialTextureSize(Material material)
        {
            // The seven extra maps are read only when a main texture is set, so a material that
            // has only a normal map contributes 0.
            if (material == null)
            {
                return 0L;
            }

            var size = 0L;

            // メインテクスチャサイズ
            if (material.mainTexture)
            {
                size += GetFileSize(material.mainTexture);
                // Mainテクスチャに含まれているパラメータテクスチャの容量も取得
                size += GetTextureMemory(material, "_MetallicGlossMap");
                size += GetTextureMemory(material, "_BumpMap");
                size += GetTextureMemory(material, "_ParallaxMap");
                size += GetTextureMemory(material, "_OcclusionMap");
                size += GetTextureMemory(material, "_DetailMask");
                size += GetTextureMemory(material, "_DetailAlbedoMap");
                size += GetTextureMemory(material, "_DetailNormalMap");
            }

            return size;
        }

        /// <summary>
        /// MeshRendererコンポーネントからテクスチャサイズを取得
        /// </summary>
        private static long GetMeshRendererTextureSize()
        {
            var size = 0L;
            foreach (var meshRenderer in DebugLogDataHelper.GetAllComponentsInScene<MeshRenderer>())
            {
                var tmp = meshRenderer.GetComponent<MeshRenderer>();
                // Uses the same filtering as the texture total: objects named "Preview" and
                // objects whose own active flag is off are skipped. The null-conditional makes a
                // missing component fall into the skip.
                if (tmp?.gameObject.name == "Preview") continue;
                if (tmp?.gameObject.activeSelf != true) continue;
                foreach (var material in tmp.sharedMaterials)
                {
                    size += GetMaterialTextureSize(material);
                }
            }

            return size;
        }

        /// <summary>
        /// SkinnedMeshRendererコンポーネントからテクスチャサイズを取得
        /// </summary>
        private static long GetSkinnedMeshRendererTextureSize()
        {
            var size = 0L;
            foreach (var skinnedMeshRenderer in DebugLogDataHelper.GetAllComponentsInScene<SkinnedMeshRenderer>())
            {
                var tmp = skinnedMeshRenderer.GetComponent<SkinnedMeshRenderer>();
                if (tmp?.gameObject.name == "Preview") continue;
                if (tmp?.gameObject.activeSelf != true) continue;
                foreach (var material in tmp.sharedMaterials)
                {
                    size += GetMaterialTextureSize(material);
                }
            }

            return size;
        }

        /// <summary>
        /// HEOPlaneコンポーネントからテクスチャサイズを取得
        /// </summary>
        private static long GetHEOPlaneTextureSize()
        {
            var size = 0L;
            foreach (var heoPlane in DebugLogDataHelper.GetAllComponentsInScene<HEOPlane>())
            {
                var tmp = heoPlane.GetComponent<HEOPlane>();
                // Both language textures are added when set, just as in the texture total.
                if (tmp?.gameObject.activeSelf != true) continue;

                if (tmp.textureInJP) size += GetFileSize(tmp.textureInJP);
                if (tmp.textureInEN) size += GetFileSize(tmp.textureInEN);
            }

            return size;
        }

        /// <summary>
        /// 共通のファイルパス解決処理（HRM/HEOファイル用）
        /// </summary>
        private static string ResolveAssetFilePath(string filename, string fileExtension)
        {
            // Turns a stored file name into a path to an existing file, or returns null. The
            // extension check is case-sensitive, so "a.HRM" with ".hrm" is rejected before any
            // search starts.
            if (string.IsNullOrEmpty(filename) || !filename.EndsWith(fileExtension))
                return null;

            var normalizedPath = filename.Replace('\\', '/');
            // The project folder is the data path with "/Assets" removed. For example,
            // "C:/Proj/Assets" gives "C:/Proj".
            var projectPath = Application.dataPath.Replace("/Assets", "").Replace('\\', '/');
            // The folder name used for the fixed locations comes from the extension: ".hrm" gives
            // "HRM" and ".heo" gives "HEO".
            var fileName = Path.GetFileName(normalizedPath);

            // 複数の方法でファイルを検索
            var searchPaths = new List<string>
            {
                // 1. MainDirの下のassetsフォルダからの相対パス
                normalizedPath.StartsWith("/")
                    ? projectPath + normalizedPath
                    : projectPath + "/" + normalizedPath,

                // 2. プロジェクトルートからの相対パス
                Path.Combine(Application.dataPath, normalizedPath.TrimStart('/')),

                // 3. 特定のサンプルアセットフォルダからファイル名のみで検索
                Path.Combine(Application.dataPath,
                    $"SampleAssets/FileType/3DModel/{fileExtension.TrimStart('.').ToUpper()}", fileName),
                Path.Combine(projectPath, $"Assets/SampleAssets/FileType/3DModel/{fileExtension.TrimStart('.').ToUpper()}",
                    fileName),
                Path.Combine(projectPath,
                    $"Packages/com.alverix.vketcloudsdk/PackageResources/data/{fileExtension.TrimStart('.').ToUpper()}",
                    fileName),

                // 4. プロジェクトルートから直接検索
                Path.Combine(projectPath, fileName),

                // 5. Assetsフォルダから直接ファイル名検索
                Path.Combine(Application.dataPath, fileName)
            };
            // Candidates are tried in list order. For "/assets/MainDir/a.hrm" with ".hrm" they
            // are: the project folder plus that path, the same path under Assets, a.hrm in
            // Assets/SampleAssets/FileType/3DModel/HRM (built twice, from the data path and from
            // the project folder), a.hrm in the SDK package's PackageResources/data/HRM, then
            // a.hrm in the project folder and in Assets.
            foreach (var path in searchPaths)
            {
                // Each candidate is tested with forward slashes and then with the platform
                // separator, and the first form that exists is returned exactly as tested.
                var normalizedTestPath = path.Replace('\\', '/');

                if (File.Exists(normalizedTestPath))
                {
                    return normalizedTestPath;
                }

                // OS依存の区切り文字でも試す
                var osPath = normalizedTestPath.Replace('/', System.IO.Path.DirectorySeparatorChar);
                if (File.Exists(osPath))
                {
                    return osPath;
                }
            }

            // 最後の手段: プロジェクト内を再帰的に検索
            return SearchFileRecursively(projectPath, fileName);
        }

        /// <summary>
        /// Worldオブジェクト配下の匿名関数利用容量取得
        /// </summary>
        /// <typeparam name="T">処理対象ファイルの型によりジェネリック化</typeparam>
        /// <param name="fileSelector">関数の中からHEOObjectのインスタンスを受け取り、任意のファイルを返す（Func）</param>
        /// <param name="debugPrefix">デバックログ </param>
        public static double GetWorldObjectFileSize<T>(System.Func<HEOObject, T> fileSelector, string debugPrefix)
            where T : UnityEngine.Object
        {
            // Adds up, in bytes and then in megabytes, the file behind whatever asset fileSelector
            // picks from each HEOObject below an active World. If no World is found, it returns
            // 0.0 without logging. T only requires the selected value to be a Unity object, so
            // GetFileSize can measure it.
            var worldObject = UnityEngine.GameObject.Find("World");
            if (worldObject == null) return 0.0;

            var totalSize = 0L;

            try
            {
                var heoObjects = worldObject.GetComponentsInChildren<HEOObject>(true);
                if (heoObjects != null)
                {
                    foreach (var heoObject in heoObjects)
                    {
                        // The search includes inactive descendants, then keeps only those whose
                        // own object is active.
                        if (heoObject == null || !heoObject.gameObject.activeSelf) continue;

                        var targetFile = fileSelector(heoObject);
                        if (targetFile == null) continue;

                        var fileSize = GetFileSize(targetFile);
                        // Files that are missing or unresolvable give 0 and add nothing.
                        if (fileSize > 0)
                        {
                            totalSize += fileSize;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogWarning($"World {debugPrefix}ファイルサイズ取得中にエラーが発生しました: " + e.Message);
            }

            return FormatBytesToMB(totalSize);
        }

        /// <summary>
        /// 共通のHEOObjectファイルサイズ計算処理
        /// </summary>
        /// <typeparam name="T">処理対象ファイルの型によりジェネリック化</typeparam>
        /// <param name="fileSelector">関数の中からHEOObjectのインスタンスを受け取り、任意のファイルを返す（Func）</param>
        /// <param name="debugPrefix">デバックログ </param>
        public static double GetHEOObjectFileSize<T>(System.Func<HEOObject, T> fileSelector, string debugPrefix)
            where T : UnityEngine.Object
        {
            // Scene-wide counterpart of the World version. It uses the same selector and the same
            // rule of skipping zero sizes, but takes its components from DebugLogDataHelper
            // instead of from World's children.
            var totalSize = 0L;

            try
            {
                // HEOObjectコンポーネントを検索
                var heoObjects = DebugLogDataHelper.GetAllComponentsInScene<HEOObject>();
                if (heoObjects != null)
                {
                    foreach (var heoObject in heoObjects)
                    {
                        if (heoObject == null) continue;

                        // GetComponent returns the first HEOObject on that object, which is the
                        // same component unless the object carries more than one.
                        var tmp = heoObject.GetComponent<HEOObject>();
                        if (tmp == null || !tmp.gameObject.activeSelf) continue;

                        var targetFile = fileSelector(tmp);
                        if (targetFile != null)
                        {
                            var fileSize = GetFileSize(targetFile);
                            if (fileSize > 0)
                            {
                                totalSize += fileSize;
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogWarning($"{debugPrefix}ファイルサイズ取得中にエラーが発生しました: " + e.Message);
            }

            return FormatBytesToMB(totalSize);
        }

        /// <summary>
        /// バイトをメガバイトに変換、小数点第2位で丸める
        /// </summary>
        private static double FormatBytesToMB(long bytes)
        {
            // Zero is returned directly. Other values are divided by 1,048,576 and rounded half
            // away from zero to two decimals: 1,572,864 bytes gives 1.5, 5,243 bytes gives 0.01
            // and 5,242 bytes gives 0.0.
            if (bytes == 0)
            {
                return 0.0;
            }

            return Math.Round(bytes / 1024.0 / 1024.0, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// メガバイトをバイトに変換
        /// </summary>
        private static long ConvertMBToBytes(double megabytes)
        {
            // The cast truncates toward zero: 1.23 MB is 1,289,748.48 bytes and becomes 1,289,748.
            return (long)(megabytes * 1024 * 1024);
        }
    }
}

/*
 * Checks the scene's baked lightmaps and lighting setup and returns warnings and errors for a
 * debug console. OnVketCheckRun runs three passes in a fixed order. First, TextureCheck looks at
 * each baked lightmap's color and directional texture. Then SettingCheck reads the lighting
 * settings asset, and LightMapEncodingCheck reads the player's lightmap encoding for the active
 * build target. Every pass appends LogEntry objects to the one list it is handed, so entries come
 * out in that pass order. Text comes from TranslationDatabase keys, and documentation links follow
 * the translation language, falling back to English.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using ALVERIX.VketCloudSDK.DebugLog;
using ALVERIX.VketCloudSDK.Core;
using UnityEditor;
using UnityEngine;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    [SceneCheck]
    public class LightingMapDebugLog : IKnownError
    {
        /// <summary>
        /// Pixel limit checked per side. A baked texture fails if its width or height is larger,
        /// and the lighting settings fail if their maximum lightmap size is larger; exactly 2048
        /// passes.
        /// </summary>
        private const int MaxLightmapSize = 2048;

        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data)
        {
            List<LogEntry> result = new List<LogEntry>();

            var lightmaps = LightmapSettings.lightmaps;

            for (var i = 0; i < lightmaps.Length; i++)
            {
                var lightmap = lightmaps[i];
                TextureCheck(lightmap.lightmapColor, result);
                TextureCheck(lightmap.lightmapDir, result);
            }

            SettingCheck(result);
            LightMapEncodingCheck(result);

            return result;
        }

        /// <summary>
        /// Finds a non-public static PlayerSettings method by name through reflection, calls it
        /// with the platform group and returns the result's ToString. The callers compare that
        /// string with "Normal" or "Low". If the method is not found or returns null, the result is
        /// an empty string, which matches neither, so LightMapEncodingCheck reports it with an
        /// empty current setting.
        /// </summary>
        public static string GetLightmapEncoding(BuildTargetGroup platformGroup)
        {
            var target = typeof(PlayerSettings).GetMethod("GetLightmapEncodingQualityForPlatformGroup",
                System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);

            if (target != null)
            {
                var result = target.Invoke(null, new object[] { platformGroup });
                if (result != null)
                    return result.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Adds up to three entries for one lightmap texture: an error for size, a warning for
        /// compression and an error for format. The tests are independent, so one texture can
        /// trigger all three. A null texture, such as an empty directional slot, adds nothing.
        /// </summary>
        private void TextureCheck(Texture2D tex, List<LogEntry> list)
        {
            if (tex == null)
                return;
            // Example: a 4096 x 1024 texture fails because 4096 > 2048, and its hint ends with
            // "4096 x 1024". A 2048 x 2048 texture passes.
            if (tex.width > MaxLightmapSize || tex.height > MaxLightmapSize)
            {
                var message = TranslationDatabase.GetTranslation("DebugConsole_LightMap_ExceedingLimitMessage");
                var hint = TranslationDatabase.GetTranslation("DebugConsole_LightMap_ExceedingLimitHint");
                hint += $"\n{TranslationDatabase.GetTranslation("DebugConsole_CurrentSetting")}: {tex.width} x {tex.height}";
                LogEntry newEntry = new LogEntry(LogType.Error, LogGroup.LightingMap, message,
                    hint, System.DateTime.Now, tex, GetManualUrl());
                list.Add(newEntry);
            }
            var textureImporter = AssetImporter.GetAtPath(AssetDatabase.GetAssetPath(tex)) as TextureImporter;
            // The format test uses the Android platform settings when they are overridden and the
            // default settings otherwise, whatever the active build target is.
            var settings = textureImporter.GetPlatformTextureSettings("Android");
            var settingsReal = settings != null && settings.overridden
                ? settings
                : textureImporter.GetDefaultPlatformTextureSettings();
            // This reads the importer's general compression setting, not the Android settings
            // chosen above, so an Android-only override does not change whether this warning
            // appears.
            if (textureImporter.textureCompression != TextureImporterCompression.Uncompressed)
            {
                var message = TranslationDatabase.GetTranslation("DebugConsole_LightMap_CompressionTurnedOnMessage");
                var hint = TranslationDatabase.GetTranslation("DebugConsole_LightMap_CompressionTurnedOnHint");
                hint +=
                    $"\n{TranslationDatabase.GetTranslation("DebugConsole_CurrentSetting")}: {textureImporter.textureCompression}";
                LogEntry newEntry = new LogEntry(LogType.Warning, LogGroup.LightingMap, message,
                    hint, System.DateTime.Now, tex, GetManualUrl());
                list.Add(newEntry);
            }
            
            // Only RGB24, RGBA32 or Automatic pass. Any other format, compressed or not, is
            // reported with its enum name in the hint.
            if (settingsReal.format != TextureImporterFormat.RGB24 &&
                settingsReal.format != TextureImporterFormat.RGBA32 &&
                settingsReal.format != TextureImporterFormat.Automatic)
            {
                var message = TranslationDatabase.GetTranslation("DebugConsole_LightMap_UnsupportedLightMapMessage");
                var hint = TranslationDatabase.GetTranslation("DebugConsole_LightMap_UnsupportedLightMapHint");
                hint +=
                    $"\n{TranslationDatabase.GetTranslation("DebugConsole_CurrentSetting")}: {settingsReal.format}";
                LogEntry newEntry = new LogEntry(LogType.Error, LogGroup.LightingMap, message,
                    hint, System.DateTime.Now, tex, GetManualUrl());
                list.Add(newEntry);
            }
            
        }

        /// <summary>
        /// Checks the scene's lighting settings asset rather than the baked textures. When no asset
        /// is assigned, TryGetLightingSettings returns false and nothing is added.
        /// </summary>
        private void SettingCheck(List<LogEntry> list)
        {
            if (!Lightmapping.TryGetLightingSettings(out var lightingSettings))
                return;

            //＞プログレッシブ ライトマッパーでライトマップの自動分割解像度を最大1024*1024から最大2048*2048にアップデートするにはどうすればよいでしょうか。
            //https://support.unity3d.com/hc/ja/articles/13051247676692-%E3%83%97%E3%83%AD%E3%82%B0%E3%83%AC%E3%83%83%E3%82%B7%E3%83%96-%E3%83%A9%E3%82%A4%E3%83%88%E3%83%9E%E3%83%83%E3%83%91%E3%83%BC%E3%81%A7%E3%83%A9%E3%82%A4%E3%83%88%E3%83%9E%E3%83%83%E3%83%97%E3%81%AE%E8%87%AA%E5%8B%95%E5%88%86%E5%89%B2%E8%A7%A3%E5%83%8F%E5%BA%A6%E3%82%92%E6%9C%80%E5%A4%A71024-1024%E3%81%8B%E3%82%89%E6%9C%80%E5%A4%A72048-2048%E3%81%AB%E3%82%A2%E3%83%83%E3%83%97%E3%83%87%E3%83%BC%E3%83%88%E3%81%99%E3%82%8B%E3%81%AB%E3%81%AF%E3%81%A9%E3%81%86%E3%81%99%E3%82%8C%E3%81%B0%E3%82%88%E3%81%84%E3%81%A7%E3%81%97%E3%82%87%E3%81%86%E3%81%8B%E3%80%82

            var lightMapMaxSize = lightingSettings.lightmapMaxSize;
            // Uses the same limit and message keys as the texture size test. Unlike that test, the
            // entry carries no scene object, only the manual link, and the hint shows the single
            // value, such as 4096.
            if (lightMapMaxSize > MaxLightmapSize)
            {
                var message = TranslationDatabase.GetTranslation("DebugConsole_LightMap_ExceedingLimitMessage");
                var hint = TranslationDatabase.GetTranslation("DebugConsole_LightMap_ExceedingLimitHint");
                hint +=
                    $"\n{TranslationDatabase.GetTranslation("DebugConsole_CurrentSetting")}: {lightMapMaxSize}";
                LogEntry newEntry = new LogEntry(LogType.Error, LogGroup.LightingMap, message,
                    hint, System.DateTime.Now, GetManualUrl());
                list.Add(newEntry);
            }

            // Any mode other than None gives a warning with its own _2022 keys, and no
            // current-setting line is added to the hint.
            if (lightingSettings.lightmapCompression != LightmapCompression.None)
            {
                var message = TranslationDatabase.GetTranslation("DebugConsole_LightMap_CompressionTurnedOnMessage_2022");
                var hint = TranslationDatabase.GetTranslation("DebugConsole_LightMap_CompressionTurnedOnHint_2022");
                LogEntry newEntry = new LogEntry(LogType.Warning, LogGroup.LightingMap, message,
                    hint, System.DateTime.Now, GetManualUrl());
                list.Add(newEntry);
            }
        }

        /// <summary>
        /// Reports an error when the lightmap encoding for the active target's platform group is
        /// not the accepted one: "Normal" for the Windows and macOS standalone targets, "Low" for
        /// Android. Any target not listed in the switch adds nothing.
        /// </summary>
        private void LightMapEncodingCheck(List<LogEntry> list)
        {
            var url = "https://docs.unity3d.com/";
            Dictionary<SystemLanguage, string> urlDic = new Dictionary<SystemLanguage, string>()
            {
                { SystemLanguage.English, "2019.4/Documentation/Manual/Lightmaps-TechnicalInformation.html" },
                { SystemLanguage.Japanese, "ja/2019.4/Manual/Lightmaps-TechnicalInformation.html" },
            };
            // A language with no entry, such as French, falls back to the English path. The
            // English key must stay in the dictionary, or the fallback lookup throws
            // KeyNotFoundException.
            if (urlDic.TryGetValue(TranslationSettings.instance.Language, out string urlSpecific))
            {
                url += urlSpecific;
            }
            else
            {
                url += urlDic[SystemLanguage.English];
            }
            


            var activeBuildTarget = EditorUserBuildSettings.activeBuildTarget;
            switch (activeBuildTarget)
            {
                case BuildTarget.StandaloneWindows:
                case BuildTarget.StandaloneWindows64:
                case BuildTarget.StandaloneOSX:
                {
                    var lightmapEncoding = GetLightmapEncoding(BuildTargetGroup.Standalone);
                    if (lightmapEncoding != "Normal")
                    {
                        var message = TranslationDatabase.GetTranslation("DebugConsole_LightMap_UnsupportedLightMapEncodingPC");
                        // The translated hint uses "~" where a comma is shown, and each one
                        // becomes a comma before the current setting is appended.
                        var hint = TranslationDatabase.GetTranslation("DebugConsole_LightMap_UnsupportedLightMapEncodingHint").Replace("~", ",");
                        hint += "\n" + TranslationDatabase.GetTranslation("DebugConsole_CurrentSetting") + ": " + lightmapEncoding;
                        LogEntry newEntry = new LogEntry(LogType.Error, LogGroup.LightingMap, message,
                            hint, System.DateTime.Now, url);
                        list.Add(newEntry);
                    }

                    break;
                }
                // The when guard makes Android match only when its encoding is not "Low", so an
                // Android target already on "Low" matches no case. The encoding is read a second
                // time for the hint.
                case BuildTarget.Android when GetLightmapEncoding(BuildTargetGroup.Android) != "Low":
                {
                    var message = TranslationDatabase.GetTranslation("DebugConsole_LightMap_UnsupportedLightMapEncodingAndroid");
                    var hint = TranslationDatabase.GetTranslation("DebugConsole_LightMap_UnsupportedLightMapEncodingHint").Replace("~", ",");
                    hint += "\n" + TranslationDatabase.GetTranslation("DebugConsole_CurrentSetting") + ": " + GetLightmapEncoding(BuildTargetGroup.Android);
                    LogEntry newEntry = new LogEntry(LogType.Error, LogGroup.LightingMap, message,
                        hint, System.DateTime.Now, url);
                    list.Add(newEntry);
                    break;
                }
            }
        }

        /// <summary>
        /// Builds the lightmapping manual link attached to texture and lighting-settings entries.
        /// It picks the path by translation language in the same way as LightMapEncodingCheck, with
        /// English as the fallback.
        /// </summary>
        private string GetManualUrl()
        {
            var url = "https://docs.unity3d.com/";
            Dictionary<SystemLanguage, string> urlDic = new Dictionary<SystemLanguage, string>()
            {
                { SystemLanguage.English, "2019.4/Documentation/Manual/Lightmapping.html" },
                { SystemLanguage.Japanese, "ja/2019.4/Manual/Lightmapping.html" },
            };
            if (urlDic.TryGetValue(TranslationSettings.instance.Language, out string urlSpecific))
            {
                url += urlSpecific;
            }
            else
            {
                url += urlDic[SystemLanguage.English];
            }

            return url;
        }
    }
}

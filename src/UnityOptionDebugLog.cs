using System.Collections.Generic;
using ALVERIX.VketCloudSDK.Core;
using UnityEditor;
using UnityEditor.Rendering;
using UnityEngine;
using UnityEngine.Rendering;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    /// <summary>
    /// Reports project-wide settings rather than scene objects, so its errors carry a hyperlink and
    /// no object.
    /// </summary>
    [SceneCheck]
    public class UnityOptionDebugLog : IKnownError
    {
        /// <summary>
        /// Static and reassigned on every run and in every tier check, so it always holds the
        /// current TranslationSettings instance.
        /// </summary>
        private static TranslationSettings settings;
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data)
        {
            var hyperlink = "https://sdk-docs.example/latest/AboutVketCloudSDK/OperatingEnvironment.html";
            
            // Store the current language in a variable for reuse
            settings = TranslationSettings.instance;

            // Set the appropriate URL based on the current language
            if (settings.Language == SystemLanguage.English)
            {
                hyperlink = "https://sdk-docs.example/latest/AboutVketCloudSDK/OperatingEnvironment.html";
            }
            else if (settings.Language == SystemLanguage.Japanese)
            {
                hyperlink = "https://sdk-docs.example/latest/ja/AboutVketCloudSDK/OperatingEnvironment.html";
            }

            // Initialize the list of log entries
            var list = new List<LogEntry>();

            // Check each graphics tier (Tier1, Tier2, Tier3)
            TierCheck(list, GraphicsTier.Tier1);
            // All three tiers are checked, so a project wrong on every tier reports three separate
            // shader errors.
            TierCheck(list, GraphicsTier.Tier2);
            TierCheck(list, GraphicsTier.Tier3);

            // Check if the color space is set to Linear
            if (PlayerSettings.colorSpace != ColorSpace.Linear)
            {
                // Create an error for incorrect color space setting
                var logEntry = new LogEntry(
                    LogType.Error,
                    LogGroup.UnityOption,
                    TranslationDatabase.GetTranslation("DebugConsole_UnityOption_ColorSpaceMessage"),
                    TranslationDatabase.GetTranslation("DebugConsole_UnityOption_ColorSpaceHint"),
                    System.DateTime.Now,
                    hyperlink
                );
                list.Add(logEntry);
            }

            return list;
        }

        /// <summary>
        /// Checks the shader quality setting for a specific graphics tier and logs an error if it's incorrect.
        /// </summary>
        /// <param name="list">The list of log entries where errors will be added.</param>
        /// <param name="tier">The graphics tier to check (Tier1, Tier2, or Tier3).</param>
        private void TierCheck(List<LogEntry> list, GraphicsTier tier)
        {
            // Languages other than English and Japanese keep the Japanese page set here.
            var hyperlink = "https://docs.unity3d.com/ja/2019.4/Manual/class-GraphicsSettings.html";
            settings = TranslationSettings.instance;
            if (settings.Language == SystemLanguage.English)
            {
                hyperlink = "https://docs.unity3d.com/2019.4/Documentation/Manual/class-GraphicsSettings.html";
            }
            else if (settings.Language == SystemLanguage.Japanese)
            {
                hyperlink = "https://docs.unity3d.com/ja/2019.4/Manual/class-GraphicsSettings.html";
            }
            // Get the current settings for the specified graphics tier
            var tierSettings = EditorGraphicsSettings.GetTierSettings(BuildTargetGroup.Standalone, tier);

            // Check if the shader quality is set to "Medium"
            if (tierSettings.standardShaderQuality != ShaderQuality.Medium)
            {
                // Create an error for incorrect shader quality setting
                var logEntry = new LogEntry(
                    LogType.Error,
                    LogGroup.UnityOption,
                    TranslationDatabase.GetTranslation("DebugConsole_UnityOption_ShaderMessage"),
                    TranslationDatabase.GetTranslation("DebugConsole_UnityOption_ShaderHint") + $"\n{TranslationDatabase.GetTranslation("DebugConsole_CurrentSetting")}: {tier} {tierSettings.standardShaderQuality}",
                    System.DateTime.Now,
                    hyperlink
                );
                list.Add(logEntry);
            }
        }
    }
}

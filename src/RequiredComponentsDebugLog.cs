/*
 * Checks that the scene contains at least one each of VketCloudSetting, BaseSetting,
 * PlayerSetting, DespawnHeightSetting and HEOField. It adds one Error entry for each type that is
 * absent, so zero to five entries come back. Every entry uses its own translated message and hint,
 * plus the same documentation link. That link is built once, up front, from the current
 * translation language.
 */
using System.Collections.Generic;
using ALVERIX.VketCloudSDK.Builder;
using ALVERIX.VketCloudSDK.Core;
using UnityEngine;
using System.Linq;
using ALVERIX.VketCloudSDK.Builder.Components;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    [SceneCheck]
    public class RequiredComponentsDebugLog : IKnownError
    {
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data)
        {
            List<LogEntry> logs = new();
            
            // URLを取得
            string url = CreateUrl();
            // 必要な要素が配置されているかチェック

            // World Settings

            // check VketCloudSetting - World Settings
            if (IsMissingRequiredComponent<VketCloudSetting>())
            {
                string messageKey = "DebugConsole_EssentialObjects_WorldSettingsMessage";
                string hintKey = "DebugConsole_EssentialObjects_WorldSettingsHint";
                logs.Add(CreateLogEntry(messageKey, hintKey, url));
            }

            // Base
            // check BaseSetting - Base
            if (IsMissingRequiredComponent<BaseSetting>())
            {
                string messageKey = "DebugConsole_EssentialObjects_BaseMessage";
                string hintKey = "DebugConsole_EssentialObjects_BaseHint";
                logs.Add(CreateLogEntry(messageKey, hintKey, url));
            }

            // Player
            // check PlayerSetting - Player
            if (IsMissingRequiredComponent<PlayerSetting>())
            {
                string messageKey = "DebugConsole_EssentialObjects_PlayerMessage";
                string hintKey = "DebugConsole_EssentialObjects_PlayerHint";
                logs.Add(CreateLogEntry(messageKey, hintKey, url));
            }

            // Field
            // check DespawnHeightSetting - Field
            if (IsMissingRequiredComponent<DespawnHeightSetting>())
            {
                string messageKey = "DebugConsole_EssentialObjects_DespawnHeightMessage";
                string hintKey = "DebugConsole_EssentialObjects_DespawnHeightHint";
                logs.Add(CreateLogEntry(messageKey, hintKey, url));
            }

            // check HEOField - Field
            if (IsMissingRequiredComponent<HEOField>())
            {
                string messageKey = "DebugConsole_EssentialObjects_FieldMessage";
                string hintKey = "DebugConsole_EssentialObjects_FieldHint";
                logs.Add(CreateLogEntry(messageKey, hintKey, url));
            }

            return logs;
        }

        /// <summary>
        /// Only absence matters: a count of zero means the type is missing, and two or more
        /// instances are not reported here.
        /// </summary>
        private bool IsMissingRequiredComponent<T>() where T : Component
        {
            return DebugLogDataHelper.GetAllComponentsInScene<T>().Count == 0;
        }

        /// <summary>
        /// The url is passed as a string where other checks pass a scene object, so the entry
        /// carries a link.
        /// </summary>
        private LogEntry CreateLogEntry(string messageKey, string hintKey, string url)
        {
            var message = TranslationDatabase.GetTranslation(messageKey);
            var hint = TranslationDatabase.GetTranslation(hintKey);
            return new LogEntry(
                UnityEngine.LogType.Error,
                LogGroup.EssentialObjects,
                message,
                hint,
                System.DateTime.Now,
                url,
                null
            );
        }

        /// <summary>
        /// Only English has an entry in the dictionary, so English gets an /en/ segment before the
        /// page path. Any other language, for example Japanese, falls back to the base path
        /// followed directly by FirstStep/WorldBasicComponents.html.
        /// </summary>
        private string CreateUrl()
        {
            string url = "https://sdk-docs.example/VketCloudSDK_Documents/latest";
            string suffix = "FirstStep/WorldBasicComponents.html";
            var paths = new Dictionary<SystemLanguage, string>
            {
                { SystemLanguage.English , $"{url}/en/{suffix}"}
            };
            
            return paths.TryGetValue(TranslationSettings.instance.Language, out var languageUrl) ? languageUrl : $"{url}/{suffix}";
        }
    }
}

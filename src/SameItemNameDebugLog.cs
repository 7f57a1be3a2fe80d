/*
 * Finds GameObjects that carry any of twelve listed HEO component types and reports one Error for
 * each name shared by more than one such object. Objects are gathered type by type, then
 * de-duplicated and grouped by name. Each group of two or more becomes one entry that lists all of
 * its objects. The names of objects without a listed component are never compared.
 */
using System.Collections.Generic;
using System.Linq;
using ALVERIX.VketCloudSDK.Builder.Components;
using ALVERIX.VketCloudSDK.Core;
using UnityEngine;
namespace ALVERIX.VketCloudSDK.DebugLog
{
    [SceneCheck]
    public class SameItemNameDebugLog : IKnownError
    {
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data)
        {
            List<LogEntry> logs = new();

            // チェックするクラスの一覧
            var checkTargets = new[]
            {
                typeof(HEOField),
                typeof(HEOObject),
                typeof(HEOClickguide),
                typeof(HEOPlane),
                typeof(HEOTextPlane),
                typeof(HEOAudio),
                typeof(HEOParticle),
                typeof(HEOSpot),
                typeof(HEOAreacollider),
                typeof(HEOBackgroundTexture),
                typeof(HEOActivity),
                typeof(HEOCamera),
            };

            var collectedObjects = new List<GameObject>();

            // シーン内のすべてのコンポーネントを取得
            foreach (var target in checkTargets)
            {
                // By default, FindObjectsOfType returns only objects on active GameObjects, so
                // inactive objects take no part in the name comparison.
                var components = Object.FindObjectsOfType(target) as Component[];
                collectedObjects.AddRange(components.Select(component => component.gameObject));
            }
            // An object with two listed components is collected twice, so each object is kept once.
            var duplicatedItemGroups = collectedObjects
                .Distinct()
                .GroupBy(obj => obj.name);
            
            foreach (var grouping in duplicatedItemGroups)
            {
                // For example, two objects named Door, one with HEOObject and one with HEOAudio,
                // form a group of 2 and yield one entry. A single Door carrying both components
                // counts once after Distinct and yields none.
                if (grouping.Count() > 1)
                {
                    var targetName = grouping.Key;
                    var list = grouping.ToList();
                    // Every '@' in the translated fragments is shown as a comma, and the shared
                    // object name is placed between the two halves.
                    var title =
                        $"{TranslationDatabase.GetTranslation("DebugLogSystem_SameItemNameFirstHalf").Replace("@", ",")}{targetName}{TranslationDatabase.GetTranslation("DebugLogSystem_SameItemNameSecondHalf")}";
                    var hint = $"{TranslationDatabase.GetTranslation("DebugLogSystem_SameItemNameMessage").Replace("@", ",")}";

                    logs.Add(new LogEntry(
                        UnityEngine.LogType.Error,
                        LogGroup.EssentialObjects,
                        title,
                        hint,
                        System.DateTime.Now,
                        list.Cast<Object>().ToList(),
                        null
                    ));
                }
            }

            return logs;
        }
    }
}

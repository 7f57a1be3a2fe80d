using UnityEditor;
using UnityEngine;

namespace ALVERIX.VketCloudSDK.Core
{
    /// <summary>
    /// The language that the SDK's texts and links are shown in.
    /// </summary>
    public class TranslationSettings : ScriptableSingleton<TranslationSettings>
    {
        public SystemLanguage Language = SystemLanguage.English;
    }
}

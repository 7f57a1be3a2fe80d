using System.Collections.Generic;
using ALVERIX.VketCloudSDK.Builder.Components;
using UnityEngine;

namespace ALVERIX.VketCloudSDK.Builder
{
    /// <summary>
    /// The world's base: its HeliScript files.
    /// </summary>
    public class BaseSetting : MonoBehaviour
    {
        public List<TextAsset> heoScripts = new List<TextAsset>();
    }

    /// <summary>
    /// The avatars that visitors can choose.
    /// </summary>
    public class AvatarSetting : MonoBehaviour
    {
        public List<AvatarFile> avatars = new List<AvatarFile>();
    }

    /// <summary>
    /// The player's settings.
    /// </summary>
    public class PlayerSetting : MonoBehaviour
    {
    }

    /// <summary>
    /// The height below which a player respawns.
    /// </summary>
    public class DespawnHeightSetting : MonoBehaviour
    {
    }
}

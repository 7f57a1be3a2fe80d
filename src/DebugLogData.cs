using System.Collections.Generic;
using UnityEngine;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    /// <summary>
    /// What the scene checks are handed: the open scene's textures, materials, meshes and the
    /// World and Prop roots, filled by LogManager before each run.
    /// </summary>
    public class DebugLogData
    {
        public List<Texture> AllTextures;
        public GameObject World;
        public GameObject Prop;
        public List<GameObject> AllModels;
        public List<Material> AllMaterials;
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    /// <summary>
    /// Collects components, materials and textures of the active scene for the scene checks.
    /// </summary>
    public static class DebugLogDataHelper
    {
        /// <summary>
        /// Every T on every object of the active scene, inactive ones included; the checks filter
        /// activity themselves.
        /// </summary>
        public static List<T> GetAllComponentsInScene<T>() where T : Component
        {
            return SceneManager.GetActiveScene().GetRootGameObjects()
                .SelectMany(root => root.GetComponentsInChildren<T>(true))
                .ToList();
        }

        /// <summary>
        /// The distinct materials of the scene's renderers.
        /// </summary>
        public static List<Material> GetMaterials()
        {
            return GetAllComponentsInScene<Renderer>()
                .SelectMany(renderer => renderer.sharedMaterials)
                .Where(material => material != null)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// The distinct textures that the scene's materials hold.
        /// </summary>
        public static List<Texture> GetTextures()
        {
            return GetMaterials()
                .SelectMany(material => Enumerable.Range(0, ShaderUtil.GetPropertyCount(material.shader))
                    .Where(i => ShaderUtil.GetPropertyType(material.shader, i) == ShaderUtil.ShaderPropertyType.TexEnv)
                    .Select(i => material.GetTexture(ShaderUtil.GetPropertyName(material.shader, i))))
                .Where(texture => texture != null)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// The objects that hold a MeshFilter or a SkinnedMeshRenderer.
        /// </summary>
        public static List<GameObject> GetMeshObject()
        {
            return GetAllComponentsInScene<Transform>()
                .Select(transform => transform.gameObject)
                .Where(gameObject => gameObject.GetComponent<MeshFilter>() != null || gameObject.GetComponent<SkinnedMeshRenderer>() != null)
                .ToList();
        }

        public static GameObject GetWorldObject()
        {
            return GameObject.Find("World");
        }

        public static GameObject GetPropObject()
        {
            return GameObject.Find("Prop");
        }
    }
}

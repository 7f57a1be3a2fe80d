using UnityEngine;
using static HEOExporter.HEOComponent;

namespace HEOExporter
{
    /// <summary>
    /// Kinds shared by the exported components.
    /// </summary>
    public static class HEOComponent
    {
        /// <summary>
        /// What a collider blocks: everything, or only the camera.
        /// </summary>
        public enum EHEOColliderType
        {
            ALL_COLLIDER,
            CAMERA_COLLIDER,
        }
    }
}

namespace heliodor
{
    /// <summary>
    /// A collider exported with the world.
    /// </summary>
    public class HEOCollider : MonoBehaviour
    {
        public EHEOColliderType colliderType = EHEOColliderType.ALL_COLLIDER;
    }

    /// <summary>
    /// Exports a MeshCollider's mesh.
    /// </summary>
    public class HEOMeshCollider : MonoBehaviour
    {
    }
}

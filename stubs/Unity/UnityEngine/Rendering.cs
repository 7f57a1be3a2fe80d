// Stand-in of the Unity editor API for running the SDK outside Unity: renderers, meshes,
// materials, shaders, textures, colliders and lightmaps as plain values. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>
    /// Draws an object with its materials.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Material[] sharedMaterials { get; set; } = new Material[0];

        public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
    }

    /// <summary>
    /// Renders the mesh of the object's MeshFilter.
    /// </summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// Renders a skinned mesh.
    /// </summary>
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    /// <summary>
    /// Renders a billboard.
    /// </summary>
    public class BillboardRenderer : Renderer
    {
    }

    /// <summary>
    /// Renders a sprite.
    /// </summary>
    public class SpriteRenderer : Renderer
    {
    }

    /// <summary>
    /// Renders a trail.
    /// </summary>
    public class TrailRenderer : Renderer
    {
    }

    /// <summary>
    /// Renders a UI graphic; not a Renderer.
    /// </summary>
    public class CanvasRenderer : Component
    {
    }

    /// <summary>
    /// Holds the mesh of an object.
    /// </summary>
    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    /// <summary>
    /// A mesh; only its index buffer and import flag are kept.
    /// </summary>
    public class Mesh : Object
    {
        public int[] triangles { get; set; } = new int[0];

        /// <summary>
        /// Set on import in Unity; a plain value here.
        /// </summary>
        public bool isReadable { get; set; } = true;
    }

    /// <summary>
    /// A shader; it declares each texture property that a material using it sets.
    /// </summary>
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        internal readonly List<string> properties = new List<string>();

        private Shader()
        {
        }

        /// <summary>
        /// One shader per name; no shader source is compiled.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out var shader))
            {
                shader = new Shader { name = name };
                shaders.Add(name, shader);
            }
            return shader;
        }
    }

    /// <summary>
    /// A shader with its texture slots.
    /// </summary>
    public class Material : Object
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public bool HasProperty(string name)
        {
            return shader != null && shader.properties.Contains(name);
        }

        public Texture GetTexture(string name)
        {
            return textures.TryGetValue(name, out var texture) ? texture : null;
        }

        public void SetTexture(string name, Texture value)
        {
            if (!shader.properties.Contains(name))
            {
                shader.properties.Add(name);
            }
            textures[name] = value;
        }

        internal IEnumerable<Texture> Textures
        {
            get { return textures.Values; }
        }
    }

    /// <summary>
    /// Base of textures.
    /// </summary>
    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }

    /// <summary>
    /// A 2D texture with the GPU format it was imported to.
    /// </summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        public TextureFormat format { get; }
    }

    /// <summary>
    /// GPU texture formats.
    /// </summary>
    public enum TextureFormat
    {
        ARGB32 = 5,
        RGB24 = 3,
        RGBA32 = 4,
        DXT1 = 10,
        DXT5 = 12,
        ETC2_RGBA8 = 47,
    }

    /// <summary>
    /// Base of colliders.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// A box collider.
    /// </summary>
    public class BoxCollider : Collider
    {
    }

    /// <summary>
    /// A mesh collider.
    /// </summary>
    public class MeshCollider : Collider
    {
    }

    /// <summary>
    /// A sphere collider.
    /// </summary>
    public class SphereCollider : Collider
    {
    }

    /// <summary>
    /// One baked lightmap: its color and directional textures.
    /// </summary>
    public class LightmapData
    {
        public Texture2D lightmapColor { get; set; }

        public Texture2D lightmapDir { get; set; }
    }

    /// <summary>
    /// The baked lightmaps of the open scene.
    /// </summary>
    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
    }

    /// <summary>
    /// The lighting settings asset of a scene.
    /// </summary>
    public class LightingSettings : Object
    {
        public int lightmapMaxSize { get; set; } = 1024;

        public LightmapCompression lightmapCompression { get; set; } = LightmapCompression.HighQuality;
    }

    /// <summary>
    /// Lightmap compression levels.
    /// </summary>
    public enum LightmapCompression
    {
        None,
        LowQuality,
        NormalQuality,
        HighQuality,
    }

    /// <summary>
    /// Project color spaces.
    /// </summary>
    public enum ColorSpace
    {
        Gamma = 0,
        Linear = 1,
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>
    /// How a renderer uses reflection probes.
    /// </summary>
    public enum ReflectionProbeUsage
    {
        Off,
        BlendProbes,
        BlendProbesAndSkybox,
        Simple,
    }

    /// <summary>
    /// Graphics tiers.
    /// </summary>
    public enum GraphicsTier
    {
        Tier1,
        Tier2,
        Tier3,
    }

    /// <summary>
    /// Standard shader quality levels.
    /// </summary>
    public enum ShaderQuality
    {
        Low,
        Medium,
        High,
    }
}

namespace UnityEngine.Tilemaps
{
    /// <summary>
    /// Renders a tilemap.
    /// </summary>
    public class TilemapRenderer : Renderer
    {
    }
}

namespace UnityEngine.U2D
{
    /// <summary>
    /// Renders a sprite shape.
    /// </summary>
    public class SpriteShapeRenderer : Renderer
    {
    }
}

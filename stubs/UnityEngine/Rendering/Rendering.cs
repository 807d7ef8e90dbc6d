// Stand-in for the Unity engine's rendering objects: renderers, materials, meshes, textures, lights and light probes (nothing is drawn).
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        readonly HashSet<Material> m_Instances = new HashSet<Material>();
        MaterialPropertyBlock m_Block = new MaterialPropertyBlock();

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }
        public Material material
        {
            get { return m_Materials.Length > 0 ? Instance(0) : null; }
            set { sharedMaterial = value; }
        }
        public Material[] materials
        {
            get { for (int i = 0; i < m_Materials.Length; i++) Instance(i); return sharedMaterials; }
            set { sharedMaterials = value; }
        }

        Material Instance(int i)
        {
            Material m = m_Materials[i];
            if (m == null || m_Instances.Contains(m)) return m;
            m = new Material(m) { name = m.name + " (Instance)" };
            m_Instances.Add(m);
            return m_Materials[i] = m;
        }

        public Bounds bounds
        {
            get
            {
                Mesh mesh = this is SkinnedMeshRenderer skinned ? skinned.sharedMesh : GetComponent<MeshFilter>()?.sharedMesh;
                if (mesh == null)
                {
                    Vector3 s = transform.lossyScale;
                    return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
                }
                Vector3 min = mesh.bounds.min, max = mesh.bounds.max;
                Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
                for (int c = 1; c < 8; c++)
                    world.Encapsulate(transform.TransformPoint(new Vector3((c & 1) == 0 ? min.x : max.x, (c & 2) == 0 ? min.y : max.y, (c & 4) == 0 ? min.z : max.z)));
                return world;
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties) { m_Block = new MaterialPropertyBlock(); properties.CopyTo(m_Block); }
        public void GetPropertyBlock(MaterialPropertyBlock dest) { m_Block.CopyTo(dest); }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class LineRenderer : Renderer
    {
        // No renderer: the line is not drawn, so its points are not kept.
        public void SetVertexCount(int count) { }
        public void SetPosition(int index, Vector3 position) { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Unlike Unity, where reading mesh gives a per-object copy of a shared mesh, this getter
        /// returns sharedMesh itself, so edits made through it reach every filter that holds that
        /// mesh.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // Any name yields a shader, created once and then cached, where Unity returns null for
            // a shader it cannot find. Code that tests Find for null never sees null here.
            if (!s_Shaders.TryGetValue(name, out Shader shader)) s_Shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();
        readonly HashSet<string> m_Keywords = new HashSet<string>();
        int m_RenderQueue = -1;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_RenderQueue = source.m_RenderQueue;
            foreach (var kv in source.m_Properties) m_Properties[kv.Key] = kv.Value;
            m_Keywords.UnionWith(source.m_Keywords);
        }

        public Shader shader { get; set; }
        /// <summary>
        /// A queue that was never set reads as 2000 whatever the shader is, where Unity reports the
        /// shader's own queue.
        /// </summary>
        public int renderQueue { get { return m_RenderQueue >= 0 ? m_RenderQueue : 2000; } set { m_RenderQueue = value; } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return m_Properties.TryGetValue("_MainTex", out object t) ? (Texture)t : null; } set { m_Properties["_MainTex"] = value; } }
        public void SetColor(string name, Color value) { m_Properties[name] = value; }
        public Color GetColor(string name) { return m_Properties.TryGetValue(name, out object c) ? (Color)c : default; }
        public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }
    }

    public class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();
        public void SetVector(string name, Vector4 value) { m_Properties[name] = value; }
        public Vector4 GetVector(string name) { return m_Properties.TryGetValue(name, out object v) ? (Vector4)v : default; }
        internal void CopyTo(MaterialPropertyBlock dest)
        {
            dest.m_Properties.Clear();
            foreach (var kv in m_Properties) dest.m_Properties[kv.Key] = kv.Value;
        }
    }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        int[] m_Triangles = new int[0];

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
        public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = (int[])value.Clone(); RecalculateBounds(); } }
        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = default; return; }
            Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }

        // No renderer: normals are only for lighting, so none are kept.
        public void RecalculateNormals() { }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The body is empty because the stub holds no pixels; Unity uploads pixel changes to the
        /// GPU here.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
    }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2 }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth and format arguments are dropped; Unity keeps them on the texture.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect and pivot are ignored and only the texture is kept; Unity stores both on the
        /// sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public sealed class LightProbes : Object
    {
        public Vector3[] positions { get; set; } = new Vector3[0];
        public SphericalHarmonicsL2[] bakedProbes { get; set; } = new SphericalHarmonicsL2[0];
    }

    public static class LightmapSettings
    {
        static LightmapSettings() { Engine.s_ResetHooks += () => lightProbes = new LightProbes(); }
        public static LightProbes lightProbes { get; set; } = new LightProbes();
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }

    public struct SphericalHarmonicsL2
    {
        [InlineArray(27)] struct Coefficients { float m_Element; }
        Coefficients m_Coefficients;

        public float this[int rgb, int coefficient] { get { return m_Coefficients[rgb * 9 + coefficient]; } set { m_Coefficients[rgb * 9 + coefficient] = value; } }

        public void Evaluate(Vector3[] directions, Color[] results)
        {
            for (int i = 0; i < directions.Length; i++)
            {
                Vector3 d = directions[i];
                float[] basis =
                {
                    0.282095f, 0.488603f * d.y, 0.488603f * d.z, 0.488603f * d.x,
                    1.092548f * d.x * d.y, 1.092548f * d.y * d.z, 0.315392f * (3f * d.z * d.z - 1f), 1.092548f * d.x * d.z, 0.546274f * (d.x * d.x - d.y * d.y),
                };
                float[] rgb = new float[3];
                for (int c = 0; c < 3; c++)
                    for (int k = 0; k < 9; k++) rgb[c] += this[c, k] * basis[k];
                results[i] = new Color(rgb[0], rgb[1], rgb[2], 1f);
            }
        }
    }
}

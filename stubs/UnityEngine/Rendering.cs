// Part of the stand-in of the Unity engine (a host that is not rebuilt).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _found = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // A name with no shader behind it still gives a new Shader here, where Unity's
            // Shader.Find returns null.
            if (!_found.TryGetValue(name, out Shader shader))
            {
                _found[name] = shader = new Shader { name = name };
            }
            return shader;
        }
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// Width, height and depth are ignored here, whereas Unity allocates the texture at that
        /// size.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
        }

        // Host side: a copy of the material the last Graphics.Blit here drew with.
        public Material LastBlitMaterial { get; internal set; }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            // Nothing is drawn and the source is ignored, whereas Unity renders source into dest
            // through the material, or to the screen when dest is null.
            if (dest != null)
            {
                dest.LastBlitMaterial = new Material(mat);
            }
        }
    }

    // Colours and vectors share one store, as in the engine.
    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
        private readonly Dictionary<string, Vector4[]> _vectorArrays = new Dictionary<string, Vector4[]>();
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _floats = new Dictionary<string, float>(source._floats);
            _vectors = new Dictionary<string, Vector4>(source._vectors);
            _vectorArrays = new Dictionary<string, Vector4[]>(source._vectorArrays);
            _textures = new Dictionary<string, Texture>(source._textures);
            _offsets = new Dictionary<string, Vector2>(source._offsets);
            _scales = new Dictionary<string, Vector2>(source._scales);
        }

        /// <summary>
        /// An unset property reads as zero here (scale as one), where Unity gives the value the
        /// material's shader declares as its default.
        /// </summary>
        public void SetFloat(string name, float value) { _floats[name] = value; }
        public float GetFloat(string name) { return _floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetColor(string name, Color value) { _vectors[name] = value; }
        public Color GetColor(string name) { return _vectors.TryGetValue(name, out Vector4 v) ? v : Vector4.zero; }
        public void SetVector(string name, Vector4 value) { _vectors[name] = value; }
        public Vector4 GetVector(string name) { return _vectors.TryGetValue(name, out Vector4 v) ? v : Vector4.zero; }
        public void SetVectorArray(string name, Vector4[] values) { _vectorArrays[name] = (Vector4[])values.Clone(); }
        public Vector4[] GetVectorArray(string name) { return _vectorArrays.TryGetValue(name, out Vector4[] v) ? (Vector4[])v.Clone() : null; }
        public void SetTexture(string name, Texture value) { _textures[name] = value; }
        public Texture GetTexture(string name) { return _textures.TryGetValue(name, out Texture v) ? v : null; }
        public void SetTextureOffset(string name, Vector2 value) { _offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return _offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
        public void SetTextureScale(string name, Vector2 value) { _scales[name] = value; }
        public Vector2 GetTextureScale(string name) { return _scales.TryGetValue(name, out Vector2 v) ? v : new Vector2(1f, 1f); }
    }

    public class Renderer : Component
    {
        // Copies this renderer made of shared materials; they are not copied again.
        private readonly HashSet<Material> _own = new HashSet<Material>();
        private Material[] _materials = new Material[0];

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { SetFirst(value); }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_materials.Clone(); }
            set { _materials = (Material[])value.Clone(); }
        }

        public Material material
        {
            get { return _materials.Length > 0 ? Own(0) : null; }
            set { SetFirst(value); }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < _materials.Length; i++)
                {
                    Own(i);
                }
                return (Material[])_materials.Clone();
            }
            set { _materials = (Material[])value.Clone(); }
        }

        private Material Own(int i)
        {
            if (_materials[i] != null && !_own.Contains(_materials[i]))
            {
                _materials[i] = new Material(_materials[i]) { name = _materials[i].name + " (Instance)" };
                _own.Add(_materials[i]);
            }
            return _materials[i];
        }

        private void SetFirst(Material value)
        {
            if (_materials.Length == 0)
            {
                _materials = new Material[1];
            }
            _materials[0] = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        // Local-space bounds; the host sets them as the mesh's vertices would.
        public Bounds bounds { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1
    }

    public class Camera : Behaviour
    {
        private static readonly List<Camera> _all = new List<Camera>();

        public DepthTextureMode depthTextureMode;

        public Camera()
        {
            _all.Add(this);
        }

        // The first camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                _all.RemoveAll(c => c == null);
                // Unity also requires the Camera component itself to be enabled, but this stub
                // does not check that.
                return _all.Find(c => c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"));
            }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        /// <summary>
        /// The drawing methods do nothing here, while Unity draws them in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}

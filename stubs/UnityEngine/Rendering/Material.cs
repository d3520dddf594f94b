// Stand-in for UnityEngine's Material, Shader, MaterialPropertyBlock, Texture, Texture2D and Sprite: they keep values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        static readonly int ColorId = Shader.PropertyToID("_Color"), MainTex = Shader.PropertyToID("_MainTex");
        Dictionary<int, float> floats = new Dictionary<int, float>();
        Dictionary<int, Color> colors = new Dictionary<int, Color>();
        Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
        Dictionary<int, Vector2> offsets = new Dictionary<int, Vector2>();
        internal Renderer owner; // the renderer whose `material` made this copy

        public Shader shader;

        // Like Unity's built-in shaders, a new material starts white.
        public Material(Shader shader) { this.shader = shader; colors[ColorId] = Color.white; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            floats = new Dictionary<int, float>(source.floats); colors = new Dictionary<int, Color>(source.colors);
            textures = new Dictionary<int, Texture>(source.textures);
            offsets = new Dictionary<int, Vector2>(source.offsets);
        }

        public Color color { get => GetColor(ColorId); set => SetColor(ColorId, value); }
        public Texture mainTexture { get => GetTexture(MainTex); set => SetTexture(MainTex, value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }

        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int id) => floats.TryGetValue(id, out var v) ? v : 0f;
        public void SetFloat(string name, float value) => floats[Shader.PropertyToID(name)] = value;
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int id) => colors.TryGetValue(id, out var v) ? v : default;
        public void SetColor(string name, Color value) => colors[Shader.PropertyToID(name)] = value;
        public void SetColor(int id, Color value) => colors[id] = value;
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
        public Texture GetTexture(int id) => textures.TryGetValue(id, out var v) ? v : null;
        public void SetTexture(string name, Texture value) => textures[Shader.PropertyToID(name)] = value;
        public void SetTexture(int id, Texture value) => textures[id] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(Shader.PropertyToID(name), out var v) ? v : Vector2.zero;
        public void SetTextureOffset(string name, Vector2 offset) => offsets[Shader.PropertyToID(name)] = offset;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        Shader() { }

        // Every name is a shader here; the same name gives the same shader.
        public static Shader Find(string name)
        {
            // Unity's Shader.Find returns null for a name it has no shader for. This stub never
            // gives null, so a misspelt name goes unnoticed.
            if (!shaders.TryGetValue(name, out var s) || !s) shaders[name] = s = new Shader { name = name };
            return s;
        }
        // A fixed id per name for the whole run (also behind Animator.StringToHash).
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class MaterialPropertyBlock
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public void Clear() => floats.Clear();
        public void AddFloat(int id, float value) => floats[id] = value;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Only the size is kept; Unity's Texture2D also allocates pixel data, which this stub has
        /// no members to read or write.
        /// </summary>
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object { }
}

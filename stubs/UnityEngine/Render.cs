// Stand-in for the Unity engine: rendering and sound parts that hold values and draw or sound nothing
// (Camera with plain ray geometry, Renderer, Material, textures, Mesh, Light, ParticleSystem,
// AudioSource, GUI, Gizmos).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        float m_Aspect = -1f;
        public float aspect { get => m_Aspect > 0 ? m_Aspect : (float)Screen.width / Screen.height; set => m_Aspect = value; }

        // The enabled camera tagged MainCamera in the scene.
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.SceneObjects(true))
                    if (g.tag == "MainCamera") { Camera c = g.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
                return null;
            }
        }
        // The camera drawing, while a renderer's scripts get OnWillRenderObject; null otherwise.
        public static Camera current { get; internal set; }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = position.x / Screen.width * 2f - 1f, y = position.y / Screen.height * 2f - 1f;
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Ray(transform.position, transform.TransformDirection(new Vector3(x * tan * aspect, y * tan, 1f)));
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, so two calls with one name give different objects.
        /// Unity returns null for a shader it cannot find and returns the same object for the same
        /// shader.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) => this.shader = shader;
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }
        internal override Object CloneAsset() => new Material(this);

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
    }

    // `material` is this renderer's own copy of the shared material, made on first use as in Unity.
    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_Material;
        [NonSerialized] bool instanced;
        public Material sharedMaterial { get => m_Material; set { m_Material = value; instanced = false; } }
        public Material material
        {
            get
            {
                if (!instanced) { m_Material = m_Material != null ? new Material(m_Material) { name = m_Material.name + " (Instance)" } : new Material((Shader)null); instanced = true; }
                return m_Material;
            }
            set { m_Material = value; instanced = true; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { public Mesh mesh; }

    public class Texture : Object { public int width = 64, height = 64; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Cubemap : Texture { }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])value.Clone(); }
    }

    public class Light : Behaviour { public Color color = Color.white; public float intensity = 1f; }

    // Knows whether it plays; emits nothing.
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true, enableEmission = true;
        /// <summary>
        /// isPlaying stays true until Stop is called. In Unity it turns false once a non-looping
        /// system has finished.
        /// </summary>
        public bool isPlaying { get; private set; }
        internal override void EngineAwake() { if (playOnAwake) Play(); }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { }

    // Knows whether it plays (a clip is needed); sounds nothing.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, minDistance = 1f;
        public bool loop, playOnAwake = true;
        public bool isPlaying { get; private set; }
        internal override void EngineAwake() { if (playOnAwake && enabled) Play(); }
        /// <summary>
        /// isPlaying stays true until Stop is called, even for a non-looping clip. In Unity it
        /// turns false once that clip has finished playing.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }

    public static class GUI
    {
        public static int depth;
        public static Color color = Color.white;
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}

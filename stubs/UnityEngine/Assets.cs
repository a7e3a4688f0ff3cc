// Stand-in for the Unity engine: asset types (textures, sprites, fonts, materials, audio; no pixels, no sound).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        protected int mWidth = 1, mHeight = 1;
        public virtual int width { get => mWidth; set => mWidth = value; }
        public virtual int height { get => mHeight; set => mHeight = value; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height) { mWidth = width; mHeight = height; }
        /// <summary>
        /// The format and mipChain arguments are ignored here, while Unity uses them to choose how
        /// the texture is stored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>
        /// No pixels are kept, so Apply has nothing to upload, where Unity copies changed pixels to
        /// the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { mWidth = width; mHeight = height; this.depth = depth; }
        public int depth { get; set; }
        /// <summary>
        /// Create reports success without allocating anything, and Release frees nothing.
        /// </summary>
        public bool Create() => true;
        public void Release() { }
        public static RenderTexture active { get; set; }
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
            => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : string.Empty };
        /// Not Unity's: for the scene setup, a blank sprite standing in for the art of that name.
        public static Sprite Create(string aName) => new Sprite { name = aName };
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public bool dynamic => true;
    }

    public sealed class Shader : Object
    {
        internal Shader() { }
        /// <summary>
        /// Find always returns a new shader with the given name, where Unity gives null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> mProperties = new Dictionary<string, object>();
        internal Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, object> kv in source.mProperties) mProperties[kv.Key] = kv.Value;
        }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        /// <summary>
        /// HasProperty is true only for a name set earlier through a setter, whereas Unity asks the
        /// shader, which knows its properties before any are set.
        /// </summary>
        public bool HasProperty(string propertyName) => mProperties.ContainsKey(propertyName);
        public void SetTexture(string propertyName, Texture value) => mProperties[propertyName] = value;
        public Texture GetTexture(string propertyName) => mProperties.TryGetValue(propertyName, out object v) ? v as Texture : null;
        public void SetFloat(string propertyName, float value) => mProperties[propertyName] = value;
        public float GetFloat(string propertyName) => mProperties.TryGetValue(propertyName, out object v) && v is float f ? f : 0f;
        public void SetColor(string propertyName, Color value) => mProperties[propertyName] = value;
        public Color GetColor(string propertyName) => mProperties.TryGetValue(propertyName, out object v) && v is Color c ? c : Color.white;
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; } = string.Empty;
        /// <summary>
        /// The text is re-encoded as UTF-8, whereas Unity gives the asset file's raw bytes.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// This only constructs the object, while Unity's CreateInstance also calls Awake and
        /// OnEnable on it.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        private bool mPlaying;
        private double mStart;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool ignoreListenerVolume { get; set; }
        public bool ignoreListenerPause { get; set; }
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float time { get => mPlaying ? (float)(Time.sTime - mStart) : 0f; set => mStart = Time.sTime - value; }
        public bool isPlaying => mPlaying && clip != null && (loop || Time.sTime - mStart < clip.length);
        public void Play() { mPlaying = true; mStart = Time.sTime; }
        /// <summary>
        /// The delay is ignored and playback starts at once, whereas Unity waits that many samples.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) { mPlaying = true; mStart = Time.sTime + delay; }
        /// <summary>
        /// PlayOneShot does nothing in this stub, where Unity plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() => mPlaying = false;
        /// <summary>
        /// Pause only clears the playing flag, so time then reads 0 and, after UnPause, counts the
        /// paused span as played, while Unity holds and resumes the position.
        /// </summary>
        public void Pause() => mPlaying = false;
        public void UnPause() => mPlaying = clip != null;
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public Font font { get; set; }
        public TextAnchor anchor { get; set; }
    }

    public struct LayerMask
    {
        private int mMask;
        public int value { get => mMask; set => mMask = value; }
        public static implicit operator int(LayerMask m) => m.mMask;
        public static implicit operator LayerMask(int i) => new LayerMask { mMask = i };
        /// <summary>
        /// Only the built-in layer names are known, so a name that a project gives to any other
        /// layer yields an empty string here and gives -1 from NameToLayer.
        /// </summary>
        private static readonly string[] kNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static string LayerToName(int layer) => layer >= 0 && layer < kNames.Length ? kNames[layer] : string.Empty;
        public static int NameToLayer(string layerName) => Array.IndexOf(kNames, layerName);
        public static int GetMask(params string[] layerNames)
        {
            int lMask = 0;
            foreach (string n in layerNames) { int lLayer = NameToLayer(n); if (lLayer >= 0) lMask |= 1 << lLayer; }
            return lMask;
        }
    }
}

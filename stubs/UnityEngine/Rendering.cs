// Stand-in for the Unity engine: the look of things (textures, sprites, materials, renderers,
// particles, animator, camera, audio, text mesh). They keep their values; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture2D : Texture
    {
        internal byte[] encoded;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public static Texture2D whiteTexture => new Texture2D(4, 4);
        public static Texture2D blackTexture => new Texture2D(4, 4);

        public void Apply() { }

        // Reads the size from a PNG header; the pixels themselves are not decoded.
        internal bool ReadImage(byte[] data)
        {
            encoded = data;
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            return false;
        }

        public byte[] EncodeToPNG() => encoded ?? new byte[0];
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data) => tex.ReadImage(data);
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable) => tex.ReadImage(data);
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, objectName = texture != null ? texture.name : "" };
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { objectName = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            objectName = source.objectName;
            foreach (var p in source.properties) properties[p.Key] = p.Value;
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Texture mainTexture
        {
            get => GetTexture("_MainTex");
            set => SetTexture("_MainTex", value);
        }

        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public void SetColor(string name, Color value) => properties[name] = value;
        public Color GetColor(string name) => properties.TryGetValue(name, out object v) ? (Color)v : Color.white;
        public void SetTexture(string name, Texture value) => properties[name] = value;
        public Texture GetTexture(string name) => properties.TryGetValue(name, out object v) ? (Texture)v : null;
        public void SetFloat(string name, float value) => properties[name] = value;
        public float GetFloat(string name) => properties.TryGetValue(name, out object v) ? (float)v : 0f;
        public void SetInt(string name, int value) => properties[name] = (float)value;
        public int GetInt(string name) => (int)GetFloat(name);
        public bool HasProperty(string name) => properties.ContainsKey(name);
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool instanced;

        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && go != null && go.activeInHierarchy;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get => shared.Length > 0 ? shared[0] : null;
            set
            {
                shared = new[] { value };
                instanced = false;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])shared.Clone();
            set
            {
                shared = value ?? new Material[0];
                instanced = false;
            }
        }

        // Like Unity, the first read gives this renderer its own copies of the materials.
        public Material material
        {
            get
            {
                Instance();
                if (shared.Length == 0) shared = new[] { new Material((Shader)null) };
                return shared[0];
            }
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get
            {
                Instance();
                return (Material[])shared.Clone();
            }
            set => sharedMaterials = value;
        }

        void Instance()
        {
            if (instanced) return;
            instanced = true;
            for (int i = 0; i < shared.Length; i++)
            {
                if (shared[i] != null) shared[i] = new Material(shared[i]) { objectName = shared[i].objectName + " (Instance)" };
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int positionCount => 0;

        public void Clear() { }
    }

    public class LineRenderer : Renderer
    {
        public int positionCount { get; set; }
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public void SetPosition(int index, Vector3 position) { }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        bool paused;
        MainModule mainModule;

        public ParticleSystem()
        {
            mainModule = new MainModule(this);
        }

        public bool isPlaying => playing && !paused;
        public bool isPaused => paused;
        public bool isStopped => !playing;
        public bool isEmitting => playing && !paused;
        public float time { get; set; }
        public MainModule main => mainModule;
        public EmissionModule emission => new EmissionModule();
        public int particleCount => isPlaying ? 1 : 0;

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            playing = true;
            paused = false;
            if (withChildren) ForChildren(p => p.Play(false));
        }

        public void Stop() => Stop(true);

        public void Stop(bool withChildren)
        {
            playing = false;
            paused = false;
            if (withChildren) ForChildren(p => p.Stop(false));
        }

        public void Pause() => Pause(true);

        public void Pause(bool withChildren)
        {
            if (playing) paused = true;
            if (withChildren) ForChildren(p => p.Pause(false));
        }

        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public bool IsAlive() => isPlaying;
        public bool IsAlive(bool withChildren) => isPlaying;

        void ForChildren(Action<ParticleSystem> action)
        {
            if (go == null) return;
            foreach (Transform child in go.transformRef.children)
            {
                foreach (ParticleSystem p in child.go.GetComponentsInChildren<ParticleSystem>(true)) action(p);
            }
        }

        public class MainModule
        {
            internal MainModule(ParticleSystem owner) { }

            public float duration { get; set; } = 5f;
            public bool loop { get; set; } = true;
            public bool playOnAwake { get; set; } = true;
            public MinMaxGradient startColor { get; set; } = new MinMaxGradient(Color.white);
            public MinMaxCurve startSize { get; set; } = new MinMaxCurve(1f);
            public MinMaxCurve startSpeed { get; set; } = new MinMaxCurve(5f);
            public MinMaxCurve startLifetime { get; set; } = new MinMaxCurve(5f);
            public float simulationSpeed { get; set; } = 1f;
        }

        public struct EmissionModule
        {
            public bool enabled { get; set; }
            public MinMaxCurve rateOverTime { get; set; }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public float constant { get; set; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public Color color { get; set; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }
        public int fullPathHash => Animator.StringToHash(stateName ?? "");
        public int shortNameHash => Animator.StringToHash(stateName ?? "");
        public bool IsName(string name) => stateName == name;
        public bool IsTag(string tag) => false;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // Keeps its parameters and the last state played; there are no clips or transitions.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public string currentState { get; private set; } = "";

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = 17;
                foreach (char ch in name) h = h * 31 + ch;
                return h;
            }
        }

        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public bool IsTriggerSet(string name) => triggers.Contains(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;

        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);
        public void Rebind() => parameters.Clear();

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { stateName = currentState, normalizedTime = 1f, length = 1f, speed = speed };
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour => null;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public int cullingMask { get; set; } = -1;
        public float aspect => (float)pixelWidth / pixelHeight;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindAll(typeof(Camera), false))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.go.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>();

        // Screen point (pixels, z = distance in front of the camera) to a world point.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float nx = position.x / pixelWidth * 2f - 1f;
            float ny = position.y / pixelHeight * 2f - 1f;
            float halfH = orthographic ? orthographicSize : position.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3(nx * halfH * aspect, ny * halfH, position.z);
            Transform t = transform;
            return t.position + t.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float halfH = orthographic ? orthographicSize : Math.Abs(local.z) * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (halfH == 0f) return new Vector3(pixelWidth / 2f, pixelHeight / 2f, local.z);
            float nx = local.x / (halfH * aspect), ny = local.y / halfH;
            return new Vector3((nx + 1f) / 2f * pixelWidth, (ny + 1f) / 2f * pixelHeight, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) => ScreenToWorldPoint(new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z));

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(near, far - near);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                objectName = name,
                samples = lengthSamples,
                channels = channels,
                frequency = frequency,
                length = frequency > 0 ? (float)lengthSamples / frequency : 0f
            };
        }
    }

    // A clip plays for its length in real time (forever if it loops or has no length).
    public class AudioSource : Behaviour
    {
        double startedAt = -1;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float time { get; set; }

        public bool isPlaying
        {
            get
            {
                if (startedAt < 0) return false;
                if (loop || clip == null || clip.length <= 0f) return true;
                return Time.realtimeExact - startedAt < clip.length;
            }
        }

        public void Play() => startedAt = Time.realtimeExact;
        public void Play(ulong delay) => Play();
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() => startedAt = -1;
        public void Pause() => startedAt = -1;
        public void UnPause() => Play();
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class Font : Object
    {
        public Font() { }

        public Font(string name)
        {
            objectName = name;
        }
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public enum FontStyle
    {
        Normal, Bold, Italic, BoldAndItalic
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public TextAnchor anchor { get; set; }
        public Font font { get; set; }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }
}

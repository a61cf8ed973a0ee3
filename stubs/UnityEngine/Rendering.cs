// Stand-in for the Unity engine: the look of things (textures, sprites, materials, renderers,
// particles, animator, camera, audio, text mesh). They keep their values; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Reads the size from a PNG header; the pixels themselves are not decoded.
        internal void ReadImage(byte[] data)
        {
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, objectName = texture != null ? texture.name : "" };
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Gives a new shader for any name, even one that does not exist; Unity returns null when
        /// no shader of that name is found.
        /// </summary>
        public static Shader Find(string name) => new Shader { objectName = name };
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            objectName = source.objectName;
        }
    }

    public class Renderer : Component
    {
        Material shared;
        [NonSerialized] bool instanced;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => shared;
            set
            {
                shared = value;
                instanced = false;
            }
        }

        // Like Unity, the first read gives this renderer its own copy of the material.
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    shared = shared != null ? new Material(shared) { objectName = shared.objectName + " (Instance)" } : new Material((Shader)null);
                    instanced = true;
                }
                return shared;
            }
            set => sharedMaterial = value;
        }
    }

    public class TrailRenderer : Renderer
    {
    }

    // Playing from Play until Stop; Play and Stop include the child systems, as in Unity.
    public class ParticleSystem : Component
    {
        bool playing;

        /// <summary>
        /// Unlike Unity, a system that does not loop never finishes on its own here; it stays
        /// playing until Stop.
        /// </summary>
        public bool isPlaying => playing;

        public void Play() => SetPlaying(true);
        public void Stop() => SetPlaying(false);

        void SetPlaying(bool value)
        {
            if (go == null) return;
            foreach (ParticleSystem p in go.GetComponentsInChildren<ParticleSystem>(true)) p.playing = value;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public bool IsName(string name) => stateName == name;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // Keeps its parameters and the last state played; there are no clips or transitions.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;

        public void Play(string stateName) => state = stateName;

        /// <summary>
        /// layerIndex is ignored, so every layer reports the state last passed to Play; in Unity
        /// each layer keeps its own state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = state };
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        // The enabled camera tagged MainCamera.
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

        // A screen point in pixels, z its distance in front of the camera, to a world point.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            float halfHeight = position.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = position.x / Screen.width * 2f - 1f;
            float ny = position.y / Screen.height * 2f - 1f;
            Transform t = transform;
            return t.position + t.rotation * new Vector3(nx * halfHeight * aspect, ny * halfHeight, position.z);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { objectName = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    // A clip plays for its length in real time (for ever if it loops or has no length).
    public class AudioSource : Behaviour
    {
        [NonSerialized] double startedAt = -1;

        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (startedAt < 0) return false;
                // With no clip or a zero-length clip this reports playing until Stop, whereas
                // Unity plays nothing when there is no clip.
                if (loop || clip == null || clip.length <= 0f) return true;
                return Time.realtimeExact - startedAt < clip.length;
            }
        }

        public void Play() => startedAt = Time.realtimeExact;
        public void Stop() => startedAt = -1;
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }
}

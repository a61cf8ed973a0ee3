using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// A button's persistent call as the inspector stores it: the component and method it calls.
    /// The `call` command prefers the component that an active, interactable button calls; cloned
    /// rows keep theirs, since Instantiate points the target at the clone.
    /// </summary>
    public class ButtonCall : MonoBehaviour
    {
        public Component target;
        public string method;
    }

    /// <summary>
    /// Small helpers for the scene builders: objects with components, fields set as the inspector
    /// sets them, and the UI pieces the popups hold.
    /// </summary>
    public static class Wiring
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static GameObject Go(string name, Transform parent = null, string tag = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            if (tag != null)
                go.tag = tag;
            return go;
        }

        public static GameObject Go(string name, Transform parent, Vector3 localPosition, string tag = null)
        {
            GameObject go = Go(name, parent, tag);
            go.transform.localPosition = localPosition;
            return go;
        }

        public static T Add<T>(this GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        public static T Make<T>(string name, Transform parent = null) where T : Component
        {
            return Go(name, parent).Add<T>();
        }

        public static FieldInfo Field(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Fields);
                if (f != null)
                    return f;
            }
            throw new MissingFieldException(type.Name, name);
        }

        /// <summary>Sets a field by name, private [SerializeField] ones included.</summary>
        public static void Set(object target, string name, object value)
        {
            Field(target.GetType(), name).SetValue(target, value);
        }

        public static Text Text(Transform parent, string name, string text = "")
        {
            Text t = Make<Text>(name, parent);
            t.text = text;
            return t;
        }

        public static Image Image(Transform parent, string name)
        {
            return Make<Image>(name, parent);
        }

        /// <summary>A button (with its Image) whose persistent call is target.method.</summary>
        public static Button Button(Transform parent, string name, Component target = null, string method = null)
        {
            GameObject go = Go(name, parent);
            go.Add<Image>();
            Button b = go.Add<Button>();
            if (target != null)
            {
                ButtonCall call = go.Add<ButtonCall>();
                call.target = target;
                call.method = method;
            }
            return b;
        }

        public static Toggle Toggle(Transform parent, string name, Action<bool> onValueChanged)
        {
            Toggle t = Make<Toggle>(name, parent);
            t.onValueChanged.AddListener(v => onValueChanged(v));
            return t;
        }

        public static ParticleSystem Particles(Transform parent, string name)
        {
            return Make<ParticleSystem>(name, parent);
        }

        public static RectTransform Rect(Transform parent, string name)
        {
            return Make<RectTransform>(name, parent);
        }

        public static BoxCollider Box(Transform parent, string name, Vector3 localPosition, Vector3 size, string tag, bool trigger = false)
        {
            BoxCollider box = Go(name, parent, localPosition, tag).Add<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        /// <summary>A curve through (time, value) pairs.</summary>
        public static AnimationCurve Curve(params float[] pairs)
        {
            Keyframe[] keys = new Keyframe[pairs.Length / 2];
            for (int i = 0; i < keys.Length; i++)
                keys[i] = new Keyframe(pairs[2 * i], pairs[2 * i + 1]);
            return new AnimationCurve(keys);
        }

        public static Texture2D Texture(string name)
        {
            Texture2D t = new Texture2D(4, 4);
            t.name = name;
            return t;
        }

        public static Sprite Sprite(string name)
        {
            Sprite s = UnityEngine.Sprite.Create(Texture(name), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }
}

// Stand-in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal bool activeSelfValue = true;
        internal bool dontDestroyOnLoad;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rect)
        {
            objectName = name ?? "";
            transformRef = rect ? new RectTransform() : new Transform();
            transformRef.go = this;
            components.Add(transformRef);
            Engine.Register(this);
        }

        internal void CheckAlive()
        {
            if (destroyed)
            {
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.\nYour script should either check if it is null or you should not destroy the object.");
            }
        }

        public Transform transform
        {
            get
            {
                CheckAlive();
                return transformRef;
            }
        }

        public GameObject gameObject => this;

        public string tag
        {
            get => tagValue;
            // Any string is stored here and null becomes Untagged; Unity throws for a tag that is
            // not defined in the tag manager.
            set => tagValue = value ?? "Untagged";
        }

        /// <summary>
        /// Any value is stored in this stub; Unity accepts only layers 0 to 31 and reports an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy => Engine.ActiveInHierarchy(this);

        public void SetActive(bool value)
        {
            CheckAlive();
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Engine.RefreshTree(this);
        }

        public bool CompareTag(string tag) => tagValue == tag;

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.tagValue == tag && go.activeInHierarchy) return go;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            CheckAlive();
            Component c = AddComponentRaw(componentType);
            if (c is MonoBehaviour mb)
            {
                Engine.RefreshBehaviour(mb);
            }
            return c;
        }

        // Adds without sending any message (scene building and cloning use it too).
        internal Component AddComponentRaw(Type componentType)
        {
            if (componentType == typeof(Transform)) return transformRef;
            if (componentType == typeof(RectTransform))
            {
                if (!(transformRef is RectTransform)) transformRef.ReplaceWithRect();
                return transformRef;
            }
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                throw new ArgumentException("AddComponent asking for invalid type " + componentType);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            Engine.RegisterComponent(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            CheckAlive();
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            CheckAlive();
            List<T> list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) return;
            foreach (Component c in go.components)
            {
                if (!c.destroyed && c is T t) list.Add(t);
            }
            foreach (Transform child in go.transformRef.children)
            {
                CollectInChildren(child.go, includeInactive, list);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        internal void CheckAlive()
        {
            if (destroyed || go == null)
            {
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.\nYour script should either check if it is null or you should not destroy the object.");
            }
        }

        internal override string GetObjectName() => go != null ? go.objectName : objectName;

        internal override void SetObjectName(string value)
        {
            if (go != null) go.objectName = value;
            else objectName = value;
        }

        public GameObject gameObject
        {
            get
            {
                CheckAlive();
                return go;
            }
        }

        public Transform transform
        {
            get
            {
                CheckAlive();
                return go.transformRef;
            }
        }

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb) Engine.RefreshBehaviour(mb);
            }
        }

    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enabledState;
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return Scheduler.Start(this, routine, null, true);
        }

        public void StopCoroutine(Coroutine routine) => Scheduler.Stop(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Scheduler.Stop(this, c => c.root == routine);
        public void StopCoroutine(string methodName) => Scheduler.Stop(this, c => c.methodName == methodName);
        public void StopAllCoroutines() => Scheduler.Stop(this, c => true);

    }
}

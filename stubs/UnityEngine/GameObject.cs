// Stand-in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal bool activeSelfValue = true;
        internal bool dontDestroyOnLoad;
        internal int sceneIndex;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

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
            set => tagValue = value ?? "Untagged";
        }

        public int layer { get; set; }

        public bool isStatic { get; set; }

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy => Engine.ActiveInHierarchy(this);

        public SceneManagement.Scene scene => new SceneManagement.Scene(dontDestroyOnLoad ? -1 : sceneIndex);

        public void SetActive(bool value)
        {
            CheckAlive();
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Engine.RefreshTree(this);
        }

        public bool CompareTag(string tag) => tagValue == tag;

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

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            CheckAlive();
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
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

        public T GetComponentInParent<T>()
        {
            CheckAlive();
            for (Transform t = transformRef; t != null; t = t.parentRef)
            {
                foreach (Component c in t.go.components)
                {
                    if (!c.destroyed && c is T found) return found;
                }
            }
            return default;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    string path = Engine.PathOf(go), want = name.TrimStart('/');
                    if (path == want || path.EndsWith("/" + want, StringComparison.Ordinal)) return go;
                }
                else if (go.objectName == name)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.tagValue == tag && go.activeInHierarchy) return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.tagValue == tag && go.activeInHierarchy) list.Add(go);
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.Send(mb, methodName, value, value != null);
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
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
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

        public bool isActiveAndEnabled => !destroyed && enabledValue && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enabledState;
        internal bool started;

        public bool useGUILayout { get; set; } = true;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return Scheduler.Start(this, routine, null, true);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, value != null ? new[] { value } : null);
            return Scheduler.Start(this, routine, methodName, true);
        }

        public void StopCoroutine(Coroutine routine) => Scheduler.Stop(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Scheduler.Stop(this, c => c.root == routine);
        public void StopCoroutine(string methodName) => Scheduler.Stop(this, c => c.methodName == methodName);
        public void StopAllCoroutines() => Scheduler.Stop(this, c => true);

        // Invoke: calls the named method after time seconds of game time.
        public void Invoke(string methodName, float time)
        {
            Scheduler.Start(this, InvokeLater(methodName, time), "Invoke:" + methodName, false);
        }

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }

        public void CancelInvoke() => Scheduler.Stop(this, c => c.methodName != null && c.methodName.StartsWith("Invoke:", StringComparison.Ordinal));
        public void CancelInvoke(string methodName) => Scheduler.Stop(this, c => c.methodName == "Invoke:" + methodName);
        public bool IsInvoking(string methodName) => Scheduler.Any(this, c => c.methodName == "Invoke:" + methodName);
    }
}

// Stand-in for the Unity engine: UnityEngine.Object (Unity's null rules, Instantiate, Destroy, Find),
// ScriptableObject and the engine's exception types.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId;

        internal int instanceId = ++nextInstanceId;
        internal bool destroyed;
        internal string objectName = "";

        public string name
        {
            get => GetObjectName();
            set => SetObjectName(value);
        }

        internal virtual string GetObjectName() => objectName;
        internal virtual void SetObjectName(string value) { objectName = value; }

        internal void EnsureId()
        {
            if (instanceId == 0) instanceId = ++nextInstanceId;
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            if (!(other is Object o)) return false;
            return this == o;
        }

        public override int GetHashCode() => instanceId;

        public override string ToString() => (IsNull(this) ? "null" : name) + " (" + GetType().FullName + ")";

        // Instantiate: the clone of a GameObject tree, or of the GameObject a component sits on.
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, position, rotation);

        // Destroyed at the end of the frame (or t seconds of game time later).
        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (go == null) return;
            // This stub climbs to the root and marks it, so a child object keeps its whole
            // hierarchy across loads; Unity acts only on root objects and just warns for a child.
            Transform root = go.transformRef;
            while (root.parentRef != null) root = root.parentRef;
            root.go.dontDestroyOnLoad = true;
        }

        // Only objects active in the hierarchy (unless includeInactive), in creation order.
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Engine.FindAll(typeof(T), false))
            {
                return (T)o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Engine.FindAll(typeof(T), includeInactive))
            {
                list.Add((T)o);
            }
            return list.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        internal bool enabledState;

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.objectName = "";
            // Made like an asset read from disk: serialized fields are never null.
            Cloner.ApplySerializedDefaults(so, 0);
            Engine.Send(so, "Awake");
            so.enabledState = true;
            Engine.Send(so, "OnEnable");
            return so;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}

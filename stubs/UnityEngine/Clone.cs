// Stand-in for the Unity engine: Instantiate. A GameObject tree is copied with its components; the
// scripts' serialized fields (public or [SerializeField]) are copied, arrays, lists and
// [Serializable] classes as new copies, and any reference to an object inside the copied tree is
// pointed at its copy. Also Unity's rule that a scene's serialized fields are never null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        /// <summary>
        /// Nested [Serializable] values are copied and given defaults only down to depth 7 here,
        /// which is shallower than the 10 levels Unity's serializer goes.
        /// </summary>
        const int MaxDepth = 7;

        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // A ScriptableObject, or any other object that is neither a GameObject nor a
            // component, gives a null source here, so the copy throws. Unity's Instantiate copies
            // such objects as well.
            GameObject source = original as GameObject ?? (original as Component)?.go;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Engine.suspended++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                clone.objectName = source.objectName + "(Clone)";
                foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                {
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                    else if (pair.Key is RectTransform rt) CopyFields(rt, pair.Value, map);
                }
                Transform ct = clone.transformRef;
                ct.SetParentRaw(parent);
                if (position.HasValue)
                {
                    ct.position = position.Value;
                    ct.rotation = rotation.Value;
                }
            }
            finally
            {
                Engine.suspended--;
            }
            if (Engine.suspended == 0) Engine.RefreshTree(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.objectName, src.transformRef is RectTransform);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.activeSelfValue = src.activeSelfValue;
            map[src] = dst;
            Transform s = src.transformRef, d = dst.transformRef;
            map[s] = d;
            d.localPos = s.localPos;
            d.localRot = s.localRot;
            d.localScl = s.localScl;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = dst.AddComponentRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).enabledValue = b.enabledValue;
                map[c] = nc;
            }
            foreach (Transform child in s.children)
            {
                if (child.destroyed) continue;
                GameObject cc = CloneTree(child.go, map);
                cc.transformRef.SetParentRaw(d);
            }
            return dst;
        }

        internal static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);

        // The types whose own fields are engine bookkeeping, never copied.
        static bool IsBaseType(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
            || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(object);

        internal static IEnumerable<FieldInfo> InstanceFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && !IsBaseType(t); t = t.BaseType) chain.Add(t);
            chain.Reverse();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        // Unity's serialization rule for a script's field.
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementType(t.GetGenericArguments()[0]);
            if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)) return false;
            if (IsEngineType(t)) return t.IsValueType || typeof(UnityEventBase).IsAssignableFrom(t) || t == typeof(AnimationCurve) || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition;
        }

        static bool IsElementType(Type t)
        {
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
            return IsSerializableType(t);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            bool engine = IsEngineType(src.GetType());
            foreach (FieldInfo f in InstanceFields(src.GetType()))
            {
                if (f.IsStatic || f.IsLiteral) continue;
                if (engine && IsEngineType(f.DeclaringType))
                {
                    if (f.IsNotSerialized) continue;
                    f.SetValue(dst, CopyEngineValue(f.GetValue(src), map));
                }
                else if (IsSerialized(f))
                {
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                }
            }
        }

        static object CopyEngineValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case UnityEventBase e:
                    return CloneEvent(e, map);
                case AnimationCurve curve:
                    return curve.Clone();
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyEngineValue(a.GetValue(i), map), i);
                    return na;
                case IDictionary d:
                    IDictionary nd = (IDictionary)Activator.CreateInstance(d.GetType());
                    foreach (DictionaryEntry entry in d) nd[entry.Key] = entry.Value;
                    return nd;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in l) nl.Add(CopyEngineValue(item, map));
                    return nl;
                default:
                    Type t = v.GetType();
                    if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(HashSet<>)) return Activator.CreateInstance(t, v);
                    return v;
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (v is UnityEventBase e) return CloneEvent(e, map);
            if (v is AnimationCurve curve) return curve.Clone();
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object item in list) nl.Add(CopyValue(item, map, depth + 1));
                return nl;
            }
            if (IsEngineType(t) && t.IsValueType) return v;
            if (depth >= MaxDepth || !t.IsDefined(typeof(SerializableAttribute), false)) return v;
            object copy = New(t);
            foreach (FieldInfo f in InstanceFields(t))
            {
                if (IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
            }
            return copy;
        }

        internal static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // Listeners on objects inside the copied tree are moved to their copies (like persistent calls).
        static UnityEventBase CloneEvent(UnityEventBase e, Dictionary<Object, Object> map)
        {
            // Every listener is carried over here, including ones added in code. In Unity only
            // persistent calls survive Instantiate, and listeners added with AddListener are left
            // off the copy.
            UnityEventBase copy = (UnityEventBase)New(e.GetType());
            copy.listeners = new List<Delegate>();
            foreach (Delegate d in e.listeners)
            {
                if (d.Target is Object target && map.TryGetValue(target, out Object mapped))
                {
                    copy.listeners.Add(Delegate.CreateDelegate(d.GetType(), mapped, d.Method));
                }
                else
                {
                    copy.listeners.Add(d);
                }
            }
            return copy;
        }

        // As when Unity loads a scene or asset: serialized strings, arrays, lists and
        // [Serializable] class fields are never null.
        internal static void ApplySerializedDefaults(object target, int depth)
        {
            if (depth > MaxDepth) return;
            foreach (FieldInfo f in InstanceFields(target.GetType()))
            {
                if (IsEngineType(f.DeclaringType) || !IsSerialized(f)) continue;
                Type t = f.FieldType;
                object v = f.GetValue(target);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (typeof(Object).IsAssignableFrom(t)) continue;
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                    else if (!t.IsAbstract && depth < MaxDepth) v = New(t);
                    else continue;
                    f.SetValue(target, v);
                }
                if (!t.IsValueType && !t.IsArray && v.GetType().IsDefined(typeof(SerializableAttribute), false) && !IsEngineType(t) && !(v is IList))
                {
                    ApplySerializedDefaults(v, depth + 1);
                }
            }
        }
    }
}

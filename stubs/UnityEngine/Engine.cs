// Stand-in for the Unity engine: the object registry and message dispatch behind GameObject and
// MonoBehaviour (Awake, OnEnable, Start, OnDisable, OnDestroy and the rest, found by name), the
// activation rules, end-of-frame destruction and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        // While above zero no message is sent (a scene builder is running).
        internal static int suspended;
        internal static bool inFrame;
        internal static int pendingScene = -1;

        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> delayedDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            else if (c is Collider col) colliders.Add(col);
            else if (c is Rigidbody rb) bodies.Add(rb);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < objects.Count; i++)
            {
                if (!objects[i].destroyed) yield return objects[i];
            }
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type == typeof(GameObject))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static bool ActiveInHierarchy(GameObject go)
        {
            for (GameObject g = go; g != null; g = g.transformRef.parentRef?.go)
            {
                if (g.destroyed || !g.activeSelfValue) return false;
            }
            return true;
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int maxParams)
        {
            var key = (type, name, maxParams);
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= maxParams)
                    {
                        if (found == null || m.GetParameters().Length > found.GetParameters().Length) found = m;
                    }
                }
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        internal static void Send(object target, string message) => Send(target, message, null, false);

        internal static void Send(object target, string message, object arg, bool hasArg)
        {
            MethodInfo m = FindMethod(target.GetType(), message, hasArg ? 1 : 0);
            if (m == null) return;
            object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            try
            {
                object result = m.Invoke(target, args);
                // Here the coroutine is started for any message whose method returns an
                // IEnumerator. Unity allows this only for some messages, such as Start and the
                // collision and trigger messages, and reports a script error for others such as
                // Awake or Update.
                if (result is IEnumerator routine && target is MonoBehaviour mb && !mb.destroyed)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e, target.GetType().FullName + "." + message);
            }
            catch (ArgumentException e)
            {
                LogException(e, target.GetType().FullName + "." + message);
            }
        }

        // Printed like Unity's console: the exception, then the script message it broke out of and
        // the first frame of the game's own code it came from.
        internal static void LogException(Exception e, string where)
        {
            string top = null;
            foreach (string raw in (e.StackTrace ?? "").Split('\n'))
            {
                string frame = raw.Trim();
                if (frame.StartsWith("at ", StringComparison.Ordinal)) frame = frame.Substring(3);
                int file = frame.IndexOf(" in ", StringComparison.Ordinal);
                if (file > 0) frame = frame.Substring(0, file);
                if (frame.Length == 0 || frame.StartsWith("UnityEngine.", StringComparison.Ordinal) || frame.StartsWith("System.", StringComparison.Ordinal)) continue;
                top = frame;
                break;
            }
            bool same = top == null || top.StartsWith(where, StringComparison.Ordinal);
            Debug.WriteLine(e.GetType().Name + ": " + e.Message + "\n  in " + where + (same ? "" : " (at " + top + ")"));
        }

        // ---- activation ----

        internal static void RefreshTree(GameObject root)
        {
            if (root.destroyed) return;
            RefreshObject(root);
            foreach (Transform child in root.transformRef.children.ToArray())
            {
                if (!child.destroyed) RefreshTree(child.go);
            }
        }

        static void RefreshObject(GameObject go)
        {
            if (!ActiveInHierarchy(go))
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb) Scheduler.Stop(mb, co => true);
                }
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) RefreshBehaviour(mb);
            }
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            if (suspended > 0 || mb.destroyed) return;
            if (!mb.awoken && ActiveInHierarchy(mb.go))
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            bool should = mb.awoken && !mb.destroyed && mb.enabledValue && ActiveInHierarchy(mb.go);
            if (should && !mb.enabledState)
            {
                mb.enabledState = true;
                Send(mb, "OnEnable");
            }
            else if (!should && mb.enabledState)
            {
                mb.enabledState = false;
                Send(mb, "OnDisable");
            }
        }

        // Every object built while messages were held gets its Awake and OnEnable now.
        internal static void FlushAll()
        {
            GameObject[] snapshot = objects.ToArray();
            foreach (GameObject go in snapshot)
            {
                if (!go.destroyed) RefreshObject(go);
            }
        }

        internal static void RunPendingStarts()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (!mb.started && mb.enabledState && !mb.destroyed)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        internal static void Dispatch(string message)
        {
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (mb.started && mb.enabledState && !mb.destroyed) Send(mb, message);
            }
        }

        // Sent to every script of active objects, enabled or not (OnApplicationFocus and the like).
        internal static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.awoken && !mb.destroyed && ActiveInHierarchy(mb.go)) Send(mb, message, arg, true);
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0f) delayedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeExact + t));
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        internal static void ProcessDestroys()
        {
            for (int i = 0; i < delayedDestroy.Count; i++)
            {
                if (Time.timeExact + 1E-9 >= delayedDestroy[i].Value)
                {
                    if (!pendingDestroy.Contains(delayedDestroy[i].Key)) pendingDestroy.Add(delayedDestroy[i].Key);
                    delayedDestroy.RemoveAt(i);
                    i--;
                }
            }
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    if (!o.destroyed) DestroyNow(o);
                }
            }
            Compact();
        }

        internal static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb)
                        {
                            Scheduler.Stop(mb, co => true);
                            if (mb.enabledState)
                            {
                                mb.enabledState = false;
                                Send(mb, "OnDisable");
                            }
                        }
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
                    }
                }
                if (!go.destroyed && go.transformRef.parentRef != null) go.transformRef.parentRef.children.Remove(go.transformRef);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    Scheduler.Stop(mb, co => true);
                    if (mb.enabledState)
                    {
                        mb.enabledState = false;
                        Send(mb, "OnDisable");
                    }
                    if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
                }
                // No dependency check is made here, so the component is always removed. Unity
                // refuses to remove a component that another component on the object needs through
                // [RequireComponent], and logs an error instead.
                comp.destroyed = true;
                comp.go?.components.Remove(comp);
            }
            else if (obj is ScriptableObject so)
            {
                if (so.enabledState)
                {
                    so.enabledState = false;
                    Send(so, "OnDisable");
                }
                Send(so, "OnDestroy");
                so.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void CollectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transformRef.children)
            {
                if (!child.go.destroyed) CollectTree(child.go, list);
            }
        }

        // ---- scenes ----

        internal static void LoadScene(int index)
        {
            if (!scenes.TryGetValue(index, out Action builder))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (inFrame)
            {
                pendingScene = index;
                return;
            }
            // Outside a frame the scene is torn down and built at once, before this call returns.
            // Unity's SceneManager.LoadScene never loads immediately and always waits for the next
            // frame.
            LoadSceneNow(index, builder);
        }

        internal static void LoadPendingScene()
        {
            if (pendingScene < 0) return;
            int index = pendingScene;
            pendingScene = -1;
            LoadSceneNow(index, scenes[index]);
        }

        static void LoadSceneNow(int index, Action builder)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transformRef.parentRef == null && !go.dontDestroyOnLoad) DestroyNow(go);
            }
            pendingDestroy.Clear();
            delayedDestroy.RemoveAll(p => p.Key.destroyed);
            Compact();
            suspended++;
            try
            {
                builder();
            }
            finally
            {
                suspended--;
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.awoken && !mb.destroyed) Cloner.ApplySerializedDefaults(mb, 0);
            }
            FlushAll();
        }

        internal static void Clear()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transformRef.parentRef == null) DestroyNow(go);
            }
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            bodies.Clear();
            pendingDestroy.Clear();
            delayedDestroy.Clear();
            scenes.Clear();
            Scheduler.Clear();
            Physics.ClearContacts();
            suspended = 0;
            pendingScene = -1;
            inFrame = false;
        }
    }
}

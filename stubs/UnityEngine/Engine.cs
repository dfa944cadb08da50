// Stand-in for the Unity engine: the frame loop, scenes, prefabs, messages, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What the host calls: one Step per frame, the scene builders and the prefabs.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> resources = new Dictionary<string, GameObject>();
        static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Object> toDestroy = new List<Object>();
        static string sceneToLoad;
        internal static string activeScene = "";

        public static IReadOnlyList<GameObject> Objects => objects;
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Registers a prefab; it leaves the scene and is never updated or found.</summary>
        public static void AddResource(string path, GameObject prefab)
        {
            RemoveTree(prefab);
            resources[path] = prefab;
        }
        static void RemoveTree(GameObject g)
        {
            objects.Remove(g);
            foreach (Transform c in g.transform.children) RemoveTree(c.gameObject);
        }
        internal static Object Load(string path) => resources.TryGetValue(path, out GameObject g) ? g : null;

        /// <summary>One frame of 0.02 s.</summary>
        public static void Step()
        {
            Time.time += Time.deltaTime;
            RunStarts();
            // FixedUpdate runs exactly once per Step here, while Unity runs it zero or more times
            // a frame to keep pace with its fixed timestep.
            Broadcast("FixedUpdate");
            Physics.Step();
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            DestroyPending();
            Input.EndFrame();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }

        internal static void RequestScene(string name) => sceneToLoad = name;

        /// <summary>Destroys the scene's objects, builds the named scene and raises sceneLoaded.</summary>
        public static void LoadScene(string name)
        {
            // Every root object is destroyed, so nothing survives a load the way Unity's
            // DontDestroyOnLoad objects do.
            foreach (GameObject g in new List<GameObject>(objects))
                if (g.transform.parent == null) toDestroy.Add(g);
            DestroyPending();
            invokes.Clear();
            scenes[name]();
            activeScene = name;
            SceneManager.RaiseLoaded(new Scene(name));
        }

        /// <summary>Empties the world for a fresh start: objects, prefabs, scenes, time, input and handlers.</summary>
        public static void Reset()
        {
            foreach (GameObject g in new List<GameObject>(objects)) toDestroy.Add(g);
            DestroyPending();
            objects.Clear();
            scenes.Clear();
            resources.Clear();
            invokes.Clear();
            sceneToLoad = null;
            activeScene = "";
            Time.time = 0;
            Input.Clear();
            Physics.Clear();
            SceneManager.Clear();
            Cursor.lockState = CursorLockMode.None;
            GUIUtility.systemCopyBuffer = "";
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour m && m.enabled && !m.destroyed && !g.destroyed) yield return m;
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour m in Behaviours())
                {
                    if (m.started) continue;
                    m.started = true;
                    any = true;
                    Send(m, "Start", null);
                }
                if (!any) return;
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour m in Behaviours())
                if (m.started) Send(m, message, null);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo found)) return found;
            for (Type s = t; s != null && s != typeof(MonoBehaviour) && found == null; s = s.BaseType)
                foreach (MethodInfo mi in s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { found = mi; break; }
            return methods[(t, name)] = found;
        }

        /// <summary>Calls a message by name, with or without its one parameter; an exception is logged.</summary>
        public static void Send(MonoBehaviour m, string message, object argument)
        {
            MethodInfo mi = FindMethod(m.GetType(), message);
            if (mi == null) return;
            Guard(() => mi.Invoke(m, mi.GetParameters().Length == 1 ? new[] { argument } : null));
        }

        /// <summary>Runs an action and logs what it throws, as the engine does; the frame goes on.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogException(e);
            }
        }

        internal static void AddInvoke(MonoBehaviour m, string method, float delay) => invokes.Add((m, method, Time.time + delay));

        static void RunInvokes()
        {
            foreach (var due in invokes.ToArray())
            {
                if (due.time > Time.time + 1e-4f) continue;
                invokes.Remove(due);
                if (due.target) Send(due.target, due.method, null);
            }
        }

        internal static void Destroy(Object o)
        {
            if (o != null) toDestroy.Add(o);
        }

        static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (o.destroyed) continue;
                // A Transform passed to Destroy matches neither branch and is dropped silently,
                // where Unity logs an error.
                if (o is GameObject g)
                {
                    g.transform.SetParentRaw(null);
                    DestroyTree(g);
                }
                else if (o is Component c && !(c is Transform))
                {
                    // Here and in DestroyTree, OnDestroy reaches every script, even on objects
                    // that were never active, while Unity calls it only for objects that were once
                    // active.
                    if (c is MonoBehaviour m) Send(m, "OnDestroy", null);
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
        }
        static void DestroyTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed) Send(m, "OnDestroy", null);
            foreach (Transform child in g.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in g.components) c.destroyed = true;
            g.destroyed = true;
            objects.Remove(g);
        }

        /// <summary>
        /// Clones the hierarchy of a game object or component: script components are made anew and
        /// get the public fields of the original, references inside the hierarchy point at the clones.
        /// </summary>
        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject clone = CloneTree(source, null, map, pairs);
            clone.name = source.name + "(Clone)";
            clone.transform.localPosition = position ?? source.transform.position;
            clone.transform.localRotation = rotation ?? source.transform.rotation;
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject g = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            g.tag = source.tag;
            g.active = source.active;
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.SetParentRaw(parent);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rs) ((RectTransform)g.transform).sizeDelta = rs.sizeDelta;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = g.AddComponent(c.GetType());
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, g.transform, map, pairs);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Only public fields are copied; Unity's Instantiate also copies private fields marked
            // SerializeField.
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    // UnityEvent fields are skipped, so the clone keeps the fresh events its own
                    // initializer made, without the original's persistent listeners, which Unity
                    // copies.
                    if (f.IsInitOnly || typeof(UnityEventBase).IsAssignableFrom(ft) || ft.IsGenericType &&
                        (ft.GetGenericTypeDefinition() == typeof(Dictionary<,>) || ft.GetGenericTypeDefinition() == typeof(Stack<>) || ft.GetGenericTypeDefinition() == typeof(Queue<>)))
                        continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            // A Material gets a new copy here, whereas Unity leaves a reference to an asset
            // outside the hierarchy shared.
            if (v is Material mat) return new Material(mat);
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            // A List or other class value is returned as is, so both components share one object,
            // whereas Unity gives the clone its own copy of a serialized list.
            return v;
        }
    }
}

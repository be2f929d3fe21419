// Stand-in for the Unity engine (UnityEngine): the host loop that drives frames, input and object lifetimes in place of the Unity player; renders nothing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static bool QuitCalled { get; set; }
        public static string LastURL { get; set; }
        public static string LastMovie { get; set; }
        public static Action<string> Log { get; set; }
        public static event Action BeforeFrame;

        public static void SetTouches(params Vector2[] positions)
        {
            var t = new Touch[positions?.Length ?? 0];
            for (int i = 0; i < t.Length; i++) t[i] = new Touch { position = positions[i], phase = TouchPhase.Began };
            Input.touches = t;
        }

        public static void SetKeys(params KeyCode[] keys)
        {
            Input.keys.Clear();
            if (keys != null) foreach (KeyCode k in keys) Input.keys.Add(k);
        }

        public static void RunFrame()
        {
            BeforeFrame?.Invoke();
            Behaviour[] snapshot = behaviours.ToArray();
            foreach (Behaviour b in snapshot)
                if (!b.destroyed && !b.started && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            foreach (Behaviour b in snapshot)
            {
                if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                if (!b.started) { b.started = true; Call(b, "Start"); if (b.destroyed) continue; }
                // Only Start and Update are ever called; LateUpdate, FixedUpdate, OnEnable and
                // OnDisable never run, unlike Unity.
                Call(b, "Update");
            }
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            // Touches and keys last one frame here; Unity keeps reporting them while held.
            Input.touches = new Touch[0];
            Input.keys.Clear();
        }

        public static void ResetScene()
        {
            foreach (GameObject g in objects.ToArray()) DestroyNow(g);
            objects.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            Input.touches = new Touch[0];
            Input.keys.Clear();
            QuitCalled = false; LastURL = null; LastMovie = null;
            // Time.deltaTime is set to a fixed 1/30 here; Unity measures it every frame.
            Time.deltaTime = 1f / 30f;
            Shader.globals.Clear();
            Resources.cache.Clear();
            Screen.width = 1280; Screen.height = 720;
            BeforeFrame?.Invoke();
        }

        internal static void Register(GameObject g) { objects.Add(g); }
        internal static void Register(Behaviour b) { behaviours.Add(b); }
        internal static void QueueDestroy(Object o) { if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o); }

        /// <summary>
        /// No OnDestroy is called on anything destroyed here, unlike Unity.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in g.components) { c.destroyed = true; if (c is Behaviour b) behaviours.Remove(b); }
                g.transform.parentField?.children.Remove(g.transform);
                g.transform.parentField = null;
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                c.gameObject?.components.Remove(c);
                c.destroyed = true;
                if (c is Behaviour b) behaviours.Remove(b);
            }
            else o.destroyed = true;
        }

        internal static void Call(object target, string name)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            // The result is dropped, so an IEnumerator Start never runs its body; Unity runs it as
            // a coroutine.
            m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}

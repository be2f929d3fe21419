// Stand-in for the Unity engine (UnityEngine): object model (Object, GameObject, components, Transform hierarchy, Camera projection); renders nothing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool da = Dead(a), db = Dead(b);
            if (da || db) return da && db;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object ob ? this == ob : (o == null && destroyed);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => (name ?? "") + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) { if (!Dead(obj)) Host.QueueDestroy(obj); }
        public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, true, position, rotation);

        static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.destroyed = false;
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var comps = new List<(Component src, Component dst)>();
            GameObject root = CloneTree(srcGo, null, map, comps);
            if (place) { root.transform.localPosition = position; root.transform.localRotation = rotation; }
            foreach (var (src, dst) in comps)
            {
                // Every instance field, private ones included, is copied, with references into the
                // source tree redirected to their copies; Unity copies only serialized fields.
                for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(src);
                        if (v != null && map.TryGetValue(v, out object mapped)) v = mapped;
                        f.SetValue(dst, v);
                    }
                if (dst is Behaviour b) { b.started = false; Host.Register(b); }
            }
            // Awake runs on each copy even when it is inactive, and OnEnable never runs; Unity
            // waits until the object is active.
            foreach (var (_, dst) in comps) Host.Call(dst, "Awake");
            return original is Component ? (Object)map[original] : root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> comps)
        {
            // Copies keep their source's name; Unity adds "(Clone)" to the root's name.
            var g = new GameObject(src.name);
            g.activeSelfField = src.activeSelfField;
            map[src] = g; map[src.transform] = g.transform;
            Transform t = g.transform, st = src.transform;
            if (parent != null) { t.parentField = parent; parent.children.Add(t); }
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = g;
                g.components.Add(nc);
                map[c] = nc;
                comps.Add((c, nc));
            }
            foreach (Transform child in st.children.ToArray()) CloneTree(child.gameObject, t, map, comps);
            return g;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal readonly bool template;
        public Transform transform { get; }

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool template)
        {
            this.name = name;
            this.template = template;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (!template) Host.Register(this);
        }

        public Camera camera => GetComponent<Camera>();
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parentField == null || transform.parentField.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes; no OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { activeSelfField = value; }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b && !template) Host.Register(b);
            // Awake is called at once even on an inactive object, while Unity defers it until the
            // object is active.
            Host.Call(c, "Awake");
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (!c.destroyed && c is T t) return t;
            return default(T);
        }
        /// <summary>
        /// Inactive objects are included by default here; Unity's overload without the flag leaves
        /// them out.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(true);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (Component c in g.components) if (!c.destroyed && c is T t) list.Add(t);
            foreach (Transform child in g.transform.children) Collect(child.gameObject, list, includeInactive);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public override string name { get => gameObject?.name; set { if (gameObject != null) gameObject.name = value; } }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool started;
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentField; set => SetParent(value, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == null) p = null;
            for (Transform a = p; a != null; a = a.parentField) if (ReferenceEquals(a, this)) return;
            Vector3 pos = position; Quaternion rot = rotation;
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
            // Only world position and rotation are kept; Unity also changes localScale to keep the
            // world scale.
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.TransformPoint(localPosition);
            set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentField == null ? localRotation : parentField.rotation * localRotation;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }
        public Vector3 forward => rotation * Vector3.forward;

        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentField == null ? v : parentField.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parentField == null ? p : parentField.InverseTransformPoint(p);
            v = Quaternion.Inverse(localRotation) * (v - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        [Obsolete("use Transform.Rotate instead.")]
        public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect => (float)Screen.width / Screen.height;
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float z = l.z == 0f ? 1e-6f : l.z;
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = l.x / (z * t * aspect), ny = l.y / (z * t);
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, l.z);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { if (source != null) { color = source.color; name = source.name; } }
    }

    public class Renderer : Component
    {
        Material instance;
        public Material sharedMaterial { get; set; }
        public Material material
        {
            get
            {
                if (instance == null || !ReferenceEquals(instance, sharedMaterial))
                {
                    // The copy keeps the source's name, while Unity adds " (Instance)" to it.
                    instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    sharedMaterial = instance;
                }
                return instance;
            }
            set { instance = value; sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public float panStereo;
        /// <summary>
        /// Play, Stop and PlayOneShot have empty bodies, so no sound plays.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip, float volume = 1f) { }
    }

    public class Texture2D : Object
    {
        public Texture2D() { }
    }

    public class AsyncOperation
    {
        /// <summary>
        /// Every operation reports done at once, unlike Unity, where it completes over later
        /// frames.
        /// </summary>
        public bool isDone { get; } = true;
    }
}

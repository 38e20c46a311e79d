// Stand-in for Unity's UnityEngine.GameObject and UnityEngine.Component (engine stand-in; plain, draws nothing): names,
// tags, layers, active state, components and their lookups, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool activeState;   // the active state the components were last told of (Awake/OnEnable/OnDisable)
        internal bool inScene;       // false for Resources templates and copies still being made
        internal bool lenient;       // made from a placeholder: missing children and components are made on demand
        internal bool keepOnLoad;
        internal string tagName = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, false)
        {
            EngineHost.AddToScene(this);
            activeState = true;
        }

        internal GameObject(string name, bool rect, bool inScene)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.go = this;
            components.Add(transform);
            this.inScene = inScene;
        }

        /// <summary>
        /// This stub accepts any string here, unlike Unity, which throws a UnityException when the
        /// tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get => tagName; set => tagName = value; }
        public bool activeSelf => activeSelfFlag;
        internal bool Live => inScene && !destroyed && activeInHierarchy;
        public bool activeInHierarchy => activeSelfFlag && (transform.parentT == null || transform.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            RefreshActive();
        }

        // Tells the components of this object and its children of a change of their active state in the hierarchy.
        internal void RefreshActive()
        {
            bool now = inScene && !destroyed && activeInHierarchy;
            if (now != activeState)
            {
                activeState = now;
                foreach (Component c in components.ToArray())
                {
                    if (!(c is MonoBehaviour b) || b.destroyed || activeState != now) continue;
                    if (now)
                    {
                        b.Wake();
                    }
                    else
                    {
                        if (b.awoken && b.enabledSelf) EngineHost.Send(b, "OnDisable");
                        b.StopAllCoroutines();
                    }
                }
            }
            foreach (Transform child in transform.children.ToArray()) child.go.RefreshActive();
        }

        // Unity gives a UI object a RectTransform in place of its Transform.
        internal void UseRectTransform()
        {
            if (transform is RectTransform) return;
            Transform old = transform;
            var rt = new RectTransform { go = this, parentT = old.parentT };
            rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (Transform c in rt.children) c.parentT = rt;
            components[components.IndexOf(old)] = rt;
            transform = rt;
            old.destroyed = true;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) { UseRectTransform(); return transform; }
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (NeedsRect(type)) UseRectTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            // As Unity's serializer does, a game component's serialized arrays and lists start empty.
            if (type.Assembly != typeof(GameObject).Assembly)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetValue(c) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                        f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                if (inScene) EngineHost.behaviours.Add(b);
                if (activeState) b.Wake();
            }
            return c;
        }

        static bool NeedsRect(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.Namespace == "UnityEngine.UI" || t == typeof(Canvas)) return true;
            return false;
        }

        /// <summary>
        /// On a lenient object this stub adds and returns a missing engine component, unlike Unity,
        /// whose GetComponent never adds one and gives null.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            Type type = typeof(T);
            // Only the engine's own components are made on demand; the game's are named by the placeholder.
            if (lenient && !destroyed && type.IsClass && !type.IsAbstract && typeof(Component).IsAssignableFrom(type)
                && type.Assembly == typeof(GameObject).Assembly
                && !typeof(Transform).IsAssignableFrom(type))
                return (T)(object)AddComponent(type);
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(transform, includeInactive, list, true);
            return list.Count > 0 ? list[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(transform, includeInactive, list, false);
            return list.ToArray();
        }

        static bool Collect<T>(Transform t, bool includeInactive, List<T> list, bool first)
        {
            if (!includeInactive && !t.go.activeInHierarchy) return false;
            foreach (Component c in t.go.components)
                if (c is T x && !c.destroyed) { list.Add(x); if (first) return true; }
            foreach (Transform child in t.children)
                if (Collect(child, includeInactive, list, first) && first) return true;
            return false;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                if (!t.go.activeInHierarchy) continue;
                foreach (Component c in t.go.components) if (c is T x && !c.destroyed) return x;
            }
            return default;
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                MethodInfo m = EngineHost.FindMessage(b.GetType(), methodName, 1);
                if (m == null) continue;
                received = true;
                EngineHost.Invoke(b, m, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                throw new UnityException("SendMessage " + methodName + " has no receiver!");
        }

        // Active objects only; "a/b/c" is a path from a root object.
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (parts.Length == 1)
                {
                    if (go.name == name) return go;
                    continue;
                }
                if (go.transform.parentT != null || go.name != parts[0]) continue;
                Transform t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.FindChild(parts[i]);
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }

        /// <summary>
        /// This stub gives null for a tag that matches no object, even when the tag is not defined,
        /// unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in EngineHost.objects.ToArray())
                if (!go.destroyed && go.tagName == tag && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// This stub adds only a MeshRenderer and a collider, with a BoxCollider for every shape
        /// but the sphere. Unity also adds a MeshFilter, gives capsules and cylinders a
        /// CapsuleCollider, and gives planes and quads a MeshCollider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>();
            if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
            else go.AddComponent<BoxCollider>();
            return go;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
    }
}

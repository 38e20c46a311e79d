// Stand-in for Unity's UnityEngine.Object (engine stand-in; plain, draws nothing): names, the "destroyed object equals
// null" rule, Instantiate (a copy of an object with its children and components), Destroy, DontDestroyOnLoad, FindObjectOfType(s),
// and the attributes and small enums that go with objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Gives engine objects Unity's rule that a destroyed object equals null, queues Destroy calls
    /// for the end of the frame and finds active objects by type. Instantiate first builds every
    /// object and component of the copied hierarchy, mapping each original to its copy, then copies
    /// field values through that map so references inside the copy point at copies.
    /// </summary>
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? (c.go != null ? c.go.name : null) : objectName; }
            set { if (this is Component c) { if (c.go != null) c.go.name = value; } else objectName = value; }
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Destroyed at the end of the frame (OnDisable, OnDestroy); afterwards the object equals null.
        public static void Destroy(Object obj)
        {
            // A Transform is ignored silently; Unity refuses it too but logs an error.
            if (obj == null || obj is Transform) return;
            if (!EngineHost.pendingDestroy.Contains(obj)) EngineHost.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in FindAll(type)) return o;
            return null;
        }

        public static Object[] FindObjectsOfType(Type type) => new List<Object>(FindAll(type)).ToArray();

        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = SourceOf(original).transform;
            return Clone(original, null, t.position, t.rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Clone(original, null, position, rotation);

        static GameObject SourceOf(Object original)
        {
            GameObject go = original as GameObject ?? (original as Component)?.go;
            if (go == null) throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or Component.");
            return go;
        }

        static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject src = SourceOf(original);
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component sc && !(sc is Transform))
                    CopyFields(sc, (Component)pair.Value, map);
            copy.name = src.name + "(Clone)";
            Transform t = copy.transform;
            if (parent != null) t.SetParentRaw(parent);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            if (parent == null || parent.gameObject.inScene) EngineHost.AddToScene(copy);
            copy.RefreshActive();
            return (T)map[original];
        }

        // The copies of the objects and components, not yet in the scene (no messages until the whole copy is made).
        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform, false)
            {
                activeSelfFlag = src.activeSelfFlag, tagName = src.tagName, layer = src.layer, lenient = src.lenient
            };
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            if (st is RectTransform sr) ((RectTransform)t).CopyRect(sr);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = go;
                if (c is Behaviour b) ((Behaviour)nc).enabledSelf = b.enabledSelf;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.children)
                CopyTree(child.gameObject, map).transform.SetParentRaw(t);
            return go;
        }

        // Copies what Unity would serialize. Engine types (this assembly) copy all their fields; the game's types copy public
        // and [SerializeField] fields. Objects of the copied hierarchy are remapped to their copies; arrays and lists are new;
        // events (UnityEvent) are new, with the prefab's bound listeners only; delegates and other non-serializable values keep
        // what the copy's constructor gave them.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly && !engine) continue;
                    if (TryCopy(f.GetValue(from), map, 0, out object v)) f.SetValue(to, v);
                }
            }
        }

        static bool TryCopy(object v, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            // A null field stays null in the copy, whereas Unity's serializer turns a null array,
            // list or [Serializable] class field into an empty array, an empty list or a new
            // instance.
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out Object m)) result = m; return true; }
            if (v is Events.UnityEventBase ev)
            {
                var ne = (Events.UnityEventBase)Activator.CreateInstance(ev.GetType(), true);
                if (TryCopy(ev.persistent, map, depth + 1, out object calls)) ne.persistent = (List<Events.PersistentCall>)calls;
                result = ne;
                return true;
            }
            if (v is Delegate || depth > 7) return false;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) if (TryCopy(a.GetValue(i), map, depth + 1, out object e)) na.SetValue(e, i);
                result = na;
                return true;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v) nl.Add(TryCopy(item, map, depth + 1, out object e) ? e : null);
                result = nl;
                return true;
            }
            bool serializable = type.Assembly == typeof(Object).Assembly
                || type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System");
            if (!serializable) return false;
            object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (TryCopy(f.GetValue(v), map, depth + 1, out object e)) f.SetValue(copy, e);
            result = copy;
            return true;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

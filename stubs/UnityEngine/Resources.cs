// Stand-in for Unity's UnityEngine.Resources, TextAsset, Sprite, Texture, AudioClip and AssetBundle (engine stand-in; plain,
// draws nothing). Resources reads the placeholder files under EngineHost.ResourcesPath; a bundle is a zip of such files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets from files under EngineHost.ResourcesPath by trying each extension mapped to
    /// the requested type, keeping one instance per path and type and clearing that cache when the
    /// root path changes. Text files become TextAssets, .prefab files are read line by line by
    /// Placeholder into a GameObject tree whose directives add components, set members by
    /// reflection and bind listeners, and other types become named empty objects. An AssetBundle
    /// reads its zip once when it is made and keeps its text and image entries in name order.
    /// </summary>
    public class TextAsset : Object
    {
        internal TextAsset(string name, byte[] data) { this.name = name; bytes = data; text = Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
        public string text { get; }
        public byte[] bytes { get; }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static string cacheRoot;

        static string[] Extensions(Type t)
        {
            if (t == typeof(TextAsset)) return new[] { ".txt", ".json", ".bytes" };
            if (t == typeof(GameObject)) return new[] { ".prefab" };
            if (t == typeof(Sprite) || t == typeof(Texture)) return new[] { ".png" };
            if (t == typeof(AudioClip)) return new[] { ".wav" };
            // Any other type, Object included, has no extensions, so Load gives null for it;
            // Unity's Resources.Load finds an asset of any type at the path.
            return new string[0];
        }

        // The asset at path (relative to EngineHost.ResourcesPath, no extension), made once; null when there is no such file.
        public static T Load<T>(string path) where T : Object
        {
            if (cacheRoot != EngineHost.ResourcesPath) { cache.Clear(); cacheRoot = EngineHost.ResourcesPath; }
            path = path.Replace('\\', '/').Trim('/');
            if (cache.TryGetValue((path, typeof(T)), out Object o)) return (T)o;
            foreach (string ext in Extensions(typeof(T)))
            {
                string file = Path.Combine(EngineHost.ResourcesPath, path + ext);
                if (!File.Exists(file)) continue;
                Object asset = Make(typeof(T), Path.GetFileNameWithoutExtension(file), file);
                cache[(path, typeof(T))] = asset;
                return (T)asset;
            }
            return null;
        }

        // Every asset of that kind in the folder and its subfolders.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(EngineHost.ResourcesPath, path.Trim('/'));
            if (!Directory.Exists(dir)) return new T[0];
            string[] exts = Extensions(typeof(T));
            var result = new List<T>();
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (!exts.Contains(Path.GetExtension(file).ToLowerInvariant())) continue;
                string rel = Path.GetRelativePath(EngineHost.ResourcesPath, file).Replace('\\', '/');
                T asset = Load<T>(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length));
                if (asset != null && !result.Contains(asset)) result.Add(asset);
            }
            return result.ToArray();
        }

        static Object Make(Type type, string name, string file)
        {
            if (type == typeof(TextAsset)) return new TextAsset(name, File.ReadAllBytes(file));
            if (type == typeof(GameObject)) return Placeholder.Load(name, File.ReadAllLines(file));
            // Sprites, textures and clips come out as named empty objects with no pixels or
            // samples read from the file, unlike Unity, which loads the asset's data.
            var o = (Object)Activator.CreateInstance(type);
            o.name = name;
            return o;
        }
    }

    // A Resources .prefab file: one directive a line (see README.md).
    static class Placeholder
    {
        internal static GameObject Load(string name, string[] lines)
        {
            var root = new GameObject(name, true, false) { lenient = true };
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                int hash = line.IndexOf(" #", StringComparison.Ordinal);
                if (hash >= 0) line = line.Substring(0, hash).Trim();
                if (line.Length == 0 || line[0] == '#') continue;
                GameObject target = root;
                if (line[0] == '@')
                {
                    // The child path may hold spaces ("Scroll View/Viewport"): it ends where a directive starts.
                    int sp = new[] { " component ", " set ", " layer ", " tag ", " active ", " bind " }
                        .Select(d => line.IndexOf(d, StringComparison.Ordinal)).Where(i => i > 0).DefaultIfEmpty(-1).Min();
                    if (sp < 0) { root.transform.Find(line.Substring(1)); continue; }
                    target = root.transform.Find(line.Substring(1, sp - 1)).go;
                    line = line.Substring(sp + 1).Trim();
                }
                string[] w = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    switch (w[0])
                    {
                        case "component": target.AddComponent(FindType(w[1])); break;
                        case "layer": target.layer = int.Parse(w[1], CultureInfo.InvariantCulture); break;
                        case "tag": target.tagName = w[1]; break;
                        case "active": target.activeSelfFlag = bool.Parse(w[1]); break;
                        case "set": Set(target, w[1], w.Length > 2 ? w[2] : ""); break;
                        case "bind": Bind(target, w[1], w[2]); break;
                        default: throw new FormatException("unknown directive");
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("prefab " + name + ": '" + raw + "': " + e.Message);
                }
            }
            return root;
        }

        static void Set(GameObject target, string typeAndMember, string value)
        {
            int dot = typeAndMember.LastIndexOf('.');
            Type type = FindType(typeAndMember.Substring(0, dot));
            string member = typeAndMember.Substring(dot + 1);
            Component c = target.GetComponent(type) ?? target.AddComponent(type);
            for (Type t = type; t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(member, flags);
                if (f != null) { f.SetValue(c, ParseOn(target, value, f.FieldType)); return; }
                PropertyInfo p = t.GetProperty(member, flags);
                if (p != null && p.CanWrite) { p.SetValue(c, ParseOn(target, value, p.PropertyType)); return; }
            }
            throw new MissingMemberException(type.Name, member);
        }

        // A listener as the prefab binds it: the button's onClick, or an EventTrigger entry (PointerDown, PointerUp,
        // PointerExit), calling the public method of that name of the nearest component up the hierarchy that has one (the view).
        static void Bind(GameObject target, string evt, string method)
        {
            Component view = null;
            for (Transform t = target.transform; view == null; t = t.parent)
                view = t.gameObject.components.FirstOrDefault(c => c.GetType().GetMethod(method) != null);
            UnityEventBase e;
            if (evt == "onClick") e = ((Button)(target.GetComponent(typeof(Button)) ?? target.AddComponent(typeof(Button)))).onClick;
            else
            {
                var entry = new EventTrigger.Entry { eventID = Enum.Parse<EventTriggerType>(evt) };
                ((EventTrigger)(target.GetComponent(typeof(EventTrigger)) ?? target.AddComponent(typeof(EventTrigger)))).triggers.Add(entry);
                e = entry.callback;
            }
            e.persistent.Add(new PersistentCall { target = view, method = method, argument = target });
        }

        // An object-typed member takes a child path of the prefab (its GameObject or its component of that type).
        static object ParseOn(GameObject target, string value, Type t)
        {
            if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) return Parse(value, t);
            GameObject child = target.transform.Find(value.Trim()).gameObject;
            return t == typeof(GameObject) ? child : (object)(child.GetComponent(t) ?? child.AddComponent(t));
        }

        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static object Parse(string s, Type t)
        {
            s = s.Trim();
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(bool)) return bool.Parse(s);
            if (t == typeof(Sprite)) return new Sprite { name = s };
            if (t == typeof(Vector3) || t == typeof(Vector2))
            {
                float[] v = s.Split(',').Select(F).ToArray();
                return t == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
            }
            if (t == typeof(AnimationCurve))
                return new AnimationCurve(s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                    .Select(k => k.Split(',')).Select(k => new Keyframe(F(k[0]), F(k[1]))).ToArray());
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                string[] parts = s.Length == 0 ? new string[0] : s.Split(';');
                Array a = Array.CreateInstance(et, parts.Length);
                for (int i = 0; i < parts.Length; i++) a.SetValue(Parse(parts[i], et), i);
                if (t.IsArray) return a;
                var list = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (object o in a) list.Add(o);
                return list;
            }
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        // A component type by simple or full name, in every loaded assembly.
        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                foreach (Type t in all)
                    if ((t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t))
                        return types[name] = t;
            }
            throw new TypeLoadException("no component type " + name);
        }
    }

    // A zip whose entries are assets named like Resources files (name.txt/.json/.bytes: TextAsset, name.png: Sprite).
    public class AssetBundle : Object
    {
        readonly List<Object> assets = new List<Object>();

        internal AssetBundle(byte[] zip)
        {
            using var archive = new ZipArchive(new MemoryStream(zip), ZipArchiveMode.Read);
            foreach (ZipArchiveEntry e in archive.Entries.OrderBy(e => e.FullName, StringComparer.Ordinal))
            {
                if (e.FullName.EndsWith("/")) continue;
                string ext = Path.GetExtension(e.Name).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(e.Name);
                if (ext == ".txt" || ext == ".json" || ext == ".bytes")
                {
                    using var s = e.Open();
                    var ms = new MemoryStream();
                    s.CopyTo(ms);
                    assets.Add(new TextAsset(name, ms.ToArray()));
                }
                else if (ext == ".png") assets.Add(new Sprite { name = name });
            }
        }

        public T[] LoadAllAssets<T>() where T : Object => assets.OfType<T>().ToArray();
        /// <summary>
        /// This does nothing in the stub; Unity's Unload frees the bundle and, given true, also
        /// destroys the assets loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}

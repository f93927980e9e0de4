// Stand-in for Unity's serialized prefabs and scenes: reads the plain view files under the Resources folder,
// one GameObject a line, two spaces of indent per level: `Name Component Component key=value key=value`.
// A word without '=' is a component type (by class name, from the loaded assemblies); key=value sets a public
// field or property of the first component on that line that has it (`size`, `pos`, `tag` and `active` are
// the object's own). Values: @Name (an object of the same file, or its component of the field's type),
// numbers, x,y vectors, true/false, "quoted text" or a bare word.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Views
    {
        class Node
        {
            public string name;
            public readonly List<string> types = new List<string>();
            public readonly List<KeyValuePair<string, string>> sets = new List<KeyValuePair<string, string>>();
            public readonly List<Node> children = new List<Node>();
        }

        static readonly Dictionary<string, List<Node>> parsed = new Dictionary<string, List<Node>>();
        static Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();

        /// <summary>Builds a view's first root, inactive, with every field set.</summary>
        public static GameObject Build(string path) { return BuildScene(path)[0]; }

        /// <summary>Builds all of a view's roots, inactive, with every field set.</summary>
        public static List<GameObject> BuildScene(string path)
        {
            var roots = Parse(path);
            var named = new Dictionary<string, GameObject>();
            var made = new List<(Node, GameObject, List<Component>)>();
            var result = roots.Select(root => Create(root, null, named, made)).ToList();
            foreach (var (node, go, comps) in made)
                foreach (var kv in node.sets) Set(path, go, comps, kv.Key, kv.Value, named);
            return result;
        }

        static GameObject Create(Node node, Transform parent, Dictionary<string, GameObject> named, List<(Node, GameObject, List<Component>)> made)
        {
            var go = new GameObject(node.name, false, true);
            if (parent != null) go.transform.SetParent(parent, false);
            // Objects are looked up by name alone, so if two lines of one file share a name, an
            // @Name reference goes to the later one in the file. Unity's serialized prefabs link
            // objects by file ID, so equal names do not clash there.
            named[node.name] = go;
            var comps = node.types.Select(t => go.AddComponent(ComponentType(t))).ToList();
            made.Add((node, go, comps));
            foreach (var child in node.children) Create(child, go.transform, named, made);
            if (parent != null) go.selfActive = true; // the root stays inactive until it is instantiated
            return go;
        }

        static void Set(string path, GameObject go, List<Component> comps, string key, string value, Dictionary<string, GameObject> named)
        {
            var rt = (RectTransform)go.transform;
            switch (key)
            {
                case "size": rt.sizeDelta = (Vector2)Convert(value, typeof(Vector2), named); return;
                case "pos": rt.anchoredPosition = (Vector2)Convert(value, typeof(Vector2), named); return;
                case "tag": go.tag = Unquote(value); return;
                case "active": go.selfActive = bool.Parse(value); return;
            }
            foreach (var c in comps)
            {
                var field = c.GetType().GetField(key, BindingFlags.Public | BindingFlags.Instance);
                if (field != null) { field.SetValue(c, Convert(value, field.FieldType, named)); return; }
                var prop = c.GetType().GetProperty(key, BindingFlags.Public | BindingFlags.Instance);
                if (prop != null && prop.CanWrite) { prop.SetValue(c, Convert(value, prop.PropertyType, named)); return; }
            }
            throw new InvalidDataException(path + ": " + go.name + " has no field " + key);
        }

        static object Convert(string raw, Type type, Dictionary<string, GameObject> named)
        {
            if (raw.StartsWith("@"))
            {
                var go = named[raw.Substring(1)];
                if (type == typeof(GameObject)) return go;
                return go.GetComponent(type) ?? throw new InvalidDataException(go.name + " has no " + type.Name);
            }
            string s = Unquote(raw);
            var inv = CultureInfo.InvariantCulture;
            if (type == typeof(string)) return s;
            if (type == typeof(int)) return int.Parse(s, inv);
            if (type == typeof(float)) return float.Parse(s, inv);
            if (type == typeof(bool)) return bool.Parse(s);
            if (type.IsEnum) return Enum.Parse(type, s);
            var n = s.Split(',').Select(p => float.Parse(p, inv)).ToArray();
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            throw new InvalidDataException("Can't set a " + type.Name + " from " + raw);
        }

        static string Unquote(string s)
        {
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
            return s.Replace("\\n", "\n");
        }

        static Type ComponentType(string name)
        {
            if (!componentTypes.TryGetValue(name, out var type))
            {
                componentTypes = new Dictionary<string, Type>();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in types)
                        if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) componentTypes[t.Name] = t;
                }
                if (!componentTypes.TryGetValue(name, out type)) throw new InvalidDataException("No component type " + name);
            }
            return type;
        }

        static List<Node> Parse(string path)
        {
            if (parsed.TryGetValue(path, out var roots)) return roots;
            roots = new List<Node>();
            var open = new List<Node>();
            foreach (var line in File.ReadAllLines(Path.Combine(Resources.Folder, path + ".prefab")))
            {
                if (line.Trim().Length == 0) continue;
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                var words = Words(line.Trim());
                var node = new Node { name = words[0] };
                foreach (var w in words.Skip(1))
                {
                    int eq = w.IndexOf('=');
                    if (eq < 0) node.types.Add(w);
                    else node.sets.Add(new KeyValuePair<string, string>(w.Substring(0, eq), w.Substring(eq + 1)));
                }
                open.RemoveRange(depth, open.Count - depth);
                if (depth == 0) roots.Add(node);
                else open[depth - 1].children.Add(node);
                open.Add(node);
            }
            parsed[path] = roots;
            return roots;
        }

        /// <summary>Splits on spaces, keeping "quoted text" in one word.</summary>
        static List<string> Words(string line)
        {
            var words = new List<string>();
            var cur = new System.Text.StringBuilder();
            bool quoted = false;
            foreach (char ch in line)
            {
                if (ch == '"') quoted = !quoted;
                if (ch == ' ' && !quoted)
                {
                    if (cur.Length > 0) words.Add(cur.ToString());
                    cur.Clear();
                }
                else cur.Append(ch);
            }
            if (cur.Length > 0) words.Add(cur.ToString());
            return words;
        }
    }
}

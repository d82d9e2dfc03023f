// Stand-in for the Unity engine (not the engine): Resources.Load from the Resources folder beside
// the build, the views (prefabs) read from their plain JSON form, placeholder art and text assets,
// and Instantiate's copy of a hierarchy with its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Resources.Load and Instantiate. Files in a Resources folder beside the
    /// build become cached assets. A view's JSON is built into a hierarchy outside the scene, and
    /// its members are set in a second pass so references can point anywhere in it. Cloner copies a
    /// hierarchy with its serialized fields and points references inside the copy at the copied
    /// objects.
    /// </summary>
    public class Texture2D : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>
        /// A view (path.json) loads as a GameObject that is not in the scene, art (path.png) as a
        /// Texture2D or Sprite, text (path.txt) as a TextAsset; null when there is none.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            // Assets are read from loose files at run time here, unlike Unity, which loads them
            // from data packed into the build.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string key = path + "|" + (type == typeof(Sprite) ? "sprite" : "asset");
            if (loaded.TryGetValue(key, out Object cached))
            {
                return type.IsInstanceOfType(cached) ? cached : null;
            }
            Object asset = null;
            if (File.Exists(file + ".json"))
            {
                asset = ViewLoader.Load(File.ReadAllText(file + ".json"));
            }
            else if (File.Exists(file + ".png"))
            {
                string name = Path.GetFileName(path);
                asset = type == typeof(Sprite) ? new Sprite { name = name } : (Object)new Texture2D { name = name };
            }
            else if (File.Exists(file + ".txt"))
            {
                asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
            }
            if (asset == null)
            {
                return null;
            }
            loaded[key] = asset;
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    /// <summary>
    /// Reads a view: {"name", "active", "layer", "anchorMin", "anchorMax", "pivot", "sizeDelta",
    /// "anchoredPosition", "components": [{"type", members...}], "children": [...]}. A member that
    /// refers to an object of the view gives {"ref": "Child/Path"}, to an asset {"asset": "Path"},
    /// and an event's persistent calls {"calls": [{"target", "type", "method"}]}.
    /// </summary>
    static class ViewLoader
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Load(string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            List<(object, JsonElement)> members = new List<(object, JsonElement)>();
            GameObject root = Build(doc.RootElement, null, members);
            foreach ((object target, JsonElement e) in members)
            {
                SetMembers(target, e, root);
            }
            return root;
        }

        static GameObject Build(JsonElement e, Transform parent, List<(object, JsonElement)> members)
        {
            GameObject go = new GameObject(e.GetProperty("name").GetString(), false);
            go.transform.ConvertToRect();
            RectTransform rt = (RectTransform)go.transform;
            rt.SetParent(parent, false);
            if (e.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
            if (e.TryGetProperty("anchorMin", out JsonElement v)) rt.anchorMin = (Vector2)Convert(v, typeof(Vector2), null);
            if (e.TryGetProperty("anchorMax", out v)) rt.anchorMax = (Vector2)Convert(v, typeof(Vector2), null);
            if (e.TryGetProperty("pivot", out v)) rt.pivot = (Vector2)Convert(v, typeof(Vector2), null);
            if (e.TryGetProperty("sizeDelta", out v)) rt.sizeDelta = (Vector2)Convert(v, typeof(Vector2), null);
            if (e.TryGetProperty("anchoredPosition", out v)) rt.anchoredPosition = (Vector2)Convert(v, typeof(Vector2), null);
            if (e.TryGetProperty("active", out v)) go.SetActive(v.GetBoolean());
            if (e.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement c in components.EnumerateArray())
                {
                    members.Add((go.CreateComponent(FindType(c.GetProperty("type").GetString())), c));
                }
            }
            if (e.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement c in children.EnumerateArray())
                {
                    Build(c, rt, members);
                }
            }
            return go;
        }

        internal static Type FindType(string fullName)
        {
            if (!types.TryGetValue(fullName, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
                types[fullName] = type ?? throw new InvalidOperationException("Unknown type in view: " + fullName);
            }
            return type;
        }

        static void SetMembers(object target, JsonElement e, GameObject root)
        {
            foreach (JsonProperty p in e.EnumerateObject())
            {
                if (p.Name == "type")
                {
                    continue;
                }
                FieldInfo field = Cloner.Fields(target.GetType()).FirstOrDefault(f => f.Name == p.Name);
                if (field != null)
                {
                    field.SetValue(target, Convert(p.Value, field.FieldType, root));
                    continue;
                }
                PropertyInfo property = target.GetType().GetProperty(p.Name) ?? throw new InvalidOperationException("Unknown member in view: " + p.Name);
                property.SetValue(target, Convert(p.Value, property.PropertyType, root));
            }
        }

        static object Convert(JsonElement v, Type t, GameObject root)
        {
            if (t == typeof(string)) return v.GetString();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t == typeof(int)) return v.GetInt32();
            if (t == typeof(float)) return v.GetSingle();
            if (t.IsEnum) return Enum.Parse(t, v.GetString());
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color))
            {
                float[] f = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (v.TryGetProperty("asset", out JsonElement asset))
                {
                    return Resources.Load(asset.GetString(), t);
                }
                GameObject go = Find(root, v.GetProperty("ref").GetString());
                return t == typeof(GameObject) ? go : (object)go.GetComponent(t);
            }
            if (typeof(UnityEventBase).IsAssignableFrom(t))
            {
                UnityEventBase ev = (UnityEventBase)Activator.CreateInstance(t, true);
                foreach (JsonElement call in v.GetProperty("calls").EnumerateArray())
                {
                    Component target = Find(root, call.GetProperty("target").GetString()).GetComponent(FindType(call.GetProperty("type").GetString()));
                    ev.AddPersistentListener(target, call.GetProperty("method").GetString());
                }
                return ev;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement item in v.EnumerateArray())
                {
                    list.Add(Convert(item, t.GetGenericArguments()[0], root));
                }
                return list;
            }
            object value = Activator.CreateInstance(t, true);
            SetMembers(value, v, root);
            return value;
        }

        static GameObject Find(GameObject root, string path)
        {
            Transform t = root.transform;
            foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                t = t.Find(part) ?? throw new InvalidOperationException("No object at view path: " + path);
            }
            return t.gameObject;
        }
    }

    /// <summary>Instantiate's copy: the hierarchy, its layout and the serialized fields of its components.</summary>
    static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        internal static GameObject Instantiate(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    foreach (FieldInfo f in Fields(c.GetType()))
                    {
                        f.SetValue(pair.Value, Copy(f.GetValue(c), map));
                    }
                }
            }
            copy.transform.SetParent(parent, false);
            EngineHost.ForHierarchyAll(copy, go => { go.inScene = true; EngineHost.Register(go); });
            EngineHost.ActiveChanged(copy, false);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(original.name, false) { layer = original.layer };
            go.SetActive(original.activeSelf);
            map[original] = go;
            if (original.transform is RectTransform src)
            {
                go.transform.ConvertToRect();
                RectTransform rt = (RectTransform)go.transform;
                rt.anchorMin = src.anchorMin;
                rt.anchorMax = src.anchorMax;
                rt.pivot = src.pivot;
                rt.sizeDelta = src.sizeDelta;
                rt.anchoredPosition = src.anchoredPosition;
            }
            else
            {
                go.transform.localPosition = original.transform.localPosition;
            }
            go.transform.localRotation = original.transform.localRotation;
            go.transform.localScale = original.transform.localScale;
            map[original.transform] = go.transform;
            foreach (Component c in original.components)
            {
                if (!(c is Transform))
                {
                    map[c] = go.CreateComponent(c.GetType());
                }
            }
            foreach (Transform child in original.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case UnityEventBase ev:
                    return ev.CopyPersistent(o => (Object)Copy(o, map));
                case string _:
                    return value;
                case IList list:
                    IList result = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                    {
                        result.Add(Copy(item, map));
                    }
                    return result;
            }
            Type t = value.GetType();
            if (t.IsValueType)
            {
                return value;
            }
            object copy = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in Fields(t))
            {
                f.SetValue(copy, Copy(f.GetValue(value), map));
            }
            return copy;
        }

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, readonly or delegates.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (!fields.TryGetValue(type, out FieldInfo[] result))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Field types are not checked here, so a dictionary or a class without
                        // [Serializable] is still copied, unlike Unity, which skips fields of
                        // types it cannot serialize.
                        bool serialized = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
                        if (serialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields[type] = result = list.ToArray();
            }
            return result;
        }
    }
}

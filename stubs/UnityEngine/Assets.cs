// Stand-in for the Unity engine (not Unity's code): Resources, the assets it loads, prefabs,
// ScriptableObject, JsonUtility and PlayerPrefs, with only the members that the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.U2D;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Sprite : Object { }

    /// <summary>A blank placeholder.</summary>
    public class Material : Object { }

    /// <summary>A blank placeholder.</summary>
    public class AudioClip : Object { }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// A new instance of the ScriptableObject class of that name; null when there is none.
        /// </summary>
        public static ScriptableObject CreateInstance(string className)
        {
            Type type = Loop.FindType(className);
            return type == null ? null : (ScriptableObject)Activator.CreateInstance(type);
        }
    }

    /// <summary>
    /// Loads from the Resources folder beside the assemblies, by path without the file's
    /// extension. A prefab is plain text (see Prefab); an atlas lists its sprites' names, one a
    /// line; materials, clips and sprites are blank placeholders.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
            if (file == null)
            {
                return null;
            }
            Object asset;
            if (typeof(T) == typeof(GameObject))
            {
                asset = new GameObject(Path.GetFileName(path), false) { prefabText = File.ReadAllText(file) };
            }
            else if (typeof(T) == typeof(TextAsset))
            {
                asset = new TextAsset(File.ReadAllText(file));
            }
            else if (typeof(T) == typeof(SpriteAtlas))
            {
                asset = new SpriteAtlas(File.ReadAllLines(file));
            }
            else
            {
                asset = (Object)Activator.CreateInstance(typeof(T));
            }
            asset.name = Path.GetFileName(path);
            return (T)asset;
        }
    }

    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Prefab.Overwrite(objectToOverwrite, JsonDocument.Parse(json).RootElement, null);
        }
    }

    /// <summary>
    /// Held in memory; the host loads and saves them (EngineHost.LoadPrefs, SavePrefs).
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    /// <summary>
    /// A prefab file: one line per GameObject, the root first; each line is a path from the root
    /// (the root's line is its name), then, after " | ", its settings and components. Settings:
    /// layer=NAME, tag=NAME, inactive, pos=X,Y[,Z], rot=Z (degrees), scale=X,Y,Z, box=W,H[,D] and
    /// sphere=R (colliders). A component is its class name, then the fields it sets as JSON; a
    /// field holding a Transform or GameObject, or a list of them, names paths in the prefab, and
    /// a LayerMask names layers. Parents that have no line of their own are made bare.
    /// </summary>
    internal static class Prefab
    {
        internal static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject root = null;
            List<KeyValuePair<Component, JsonElement>> fields = new List<KeyValuePair<Component, JsonElement>>();
            foreach (string line in original.prefabText.Split('\n').Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#")))
            {
                string[] parts = line.Split(" | ");
                GameObject go = root == null ? root = new GameObject(parts[0] + "(Clone)", false) : Node(root, parts[0]);
                foreach (string part in parts.Skip(1))
                {
                    if (char.IsLower(part[0]))
                    {
                        Set(go, part);
                        continue;
                    }
                    int space = part.IndexOf(' ');
                    Component component = go.AddComponent(Loop.FindType(space < 0 ? part : part.Substring(0, space)));
                    if (space > 0)
                    {
                        fields.Add(new KeyValuePair<Component, JsonElement>(component, JsonDocument.Parse(part.Substring(space)).RootElement));
                    }
                }
            }
            foreach (KeyValuePair<Component, JsonElement> pair in fields)
            {
                Overwrite(pair.Key, pair.Value, path => root.transform.Find(path));
            }
            root.transform.SetParent(parent);
            Loop.Wake(root);
            return root;
        }

        private static GameObject Node(GameObject root, string path)
        {
            Transform node = root.transform;
            foreach (string part in path.Split('/'))
            {
                Transform child = node.Find(part);
                if (child == null)
                {
                    child = new GameObject(part, false).transform;
                    child.SetParent(node);
                }
                node = child;
            }
            return node.gameObject;
        }

        private static void Set(GameObject go, string setting)
        {
            string[] pair = setting.Split('=', 2);
            float[] n = pair.Length > 1 && pair[0] != "layer" && pair[0] != "tag"
                ? pair[1].Split(',').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray() : null;
            switch (pair[0])
            {
                case "layer": go.layer = LayerMask.NameToLayer(pair[1]); break;
                case "tag": go.tag = pair[1]; break;
                case "inactive": go.activeSelf = false; break;
                case "pos": go.transform.localPosition = new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0); break;
                case "rot": go.transform.localRotation = Quaternion.Euler(0, 0, n[0]); break;
                case "scale": go.transform.localScale = new Vector3(n[0], n[1], n[2]); break;
                case "box": go.AddComponent<BoxCollider>().size = new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 1); break;
                case "sphere": go.AddComponent<SphereCollider>().radius = n[0]; break;
                default: throw new FormatException("Unknown prefab setting " + setting);
            }
        }

        /// <summary>
        /// Sets the public fields that a JSON object names, as JsonUtility does; resolve finds the
        /// objects that a prefab's paths name.
        /// </summary>
        internal static void Overwrite(object target, JsonElement json, Func<string, Transform> resolve)
        {
            foreach (JsonProperty property in json.EnumerateObject())
            {
                FieldInfo field = target.GetType().GetField(property.Name, BindingFlags.Instance | BindingFlags.Public);
                if (field != null)
                {
                    field.SetValue(target, Read(property.Value, field.FieldType, resolve));
                }
            }
        }

        private static object Read(JsonElement json, Type type, Func<string, Transform> resolve)
        {
            if (type == typeof(LayerMask))
            {
                IEnumerable<JsonElement> names = json.ValueKind == JsonValueKind.Array ? json.EnumerateArray() : new[] { json };
                return new LayerMask { value = names.Aggregate(0, (mask, name) => mask | 1 << LayerMask.NameToLayer(name.GetString())) };
            }
            if (type == typeof(Transform))
            {
                return resolve(json.GetString());
            }
            if (type == typeof(GameObject))
            {
                return resolve(json.GetString()).gameObject;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in json.EnumerateArray())
                {
                    list.Add(Read(item, type.GetGenericArguments()[0], resolve));
                }
                return list;
            }
            return json.Deserialize(type, new JsonSerializerOptions { IncludeFields = true });
        }
    }
}

namespace UnityEngine.U2D
{
    /// <summary>
    /// A placeholder atlas: the names of its sprites.
    /// </summary>
    public class SpriteAtlas : Object
    {
        private readonly HashSet<string> spriteNames;

        internal SpriteAtlas(IEnumerable<string> names)
        {
            spriteNames = new HashSet<string>(names.Select(n => n.Trim()).Where(n => n != ""));
        }

        /// <summary>
        /// The sprite of that name, or null when the atlas has none.
        /// </summary>
        public Sprite GetSprite(string name)
        {
            return spriteNames.Contains(name) ? new Sprite { name = name } : null;
        }
    }
}

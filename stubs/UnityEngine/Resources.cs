// Stand-in for Unity's Resources: reads the game's prefabs (JSON object trees) and blank
// placeholders from the Resources folder beside the assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static bool s_Loading;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        public static Object Load(string path) => Load<Object>(path);

        /// <summary>
        /// A prefab is "path.json": { "name", "active", "components": { "Type": { field: value } },
        /// "children": [ … ] }. Any other file at the path is a blank asset of the asked type.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!s_Cache.TryGetValue(path, out var asset))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                var dir = Path.GetDirectoryName(file);
                if (File.Exists(file + ".json"))
                {
                    s_Loading = true;
                    try { asset = Build(JsonDocument.Parse(File.ReadAllText(file + ".json")).RootElement, null); }
                    finally { s_Loading = false; }
                }
                else if (Directory.Exists(dir) && Directory.GetFiles(dir, Path.GetFileName(file) + ".*").Length > 0 && typeof(T) != typeof(Object))
                {
                    asset = (Object)Activator.CreateInstance(typeof(T), true);
                    asset.name = Path.GetFileName(file);
                }
                if (asset == null)
                    return null;
                s_Cache[path] = asset;
            }
            return asset as T;
        }

        /// <summary>
        /// Nothing is unloaded here and the cache keeps every asset, and the operation is done at
        /// once; Unity frees unreferenced assets over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

        static GameObject Build(JsonElement node, Transform parent)
        {
            var go = new GameObject(node.GetProperty("name").GetString());
            if (node.TryGetProperty("active", out var active))
                go.m_Active = active.GetBoolean();
            if (node.TryGetProperty("components", out var components))
                foreach (var c in components.EnumerateObject())
                {
                    var type = ComponentType(c.Name);
                    var component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
                    foreach (var field in c.Value.EnumerateObject())
                        Set(component, field.Name, field.Value);
                }
            go.transform.SetParent(parent, false);
            if (node.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateArray())
                    Build(child, go.transform);
            return go;
        }

        static Type ComponentType(string name)
        {
            if (!s_Types.TryGetValue(name, out var type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
                    ?? throw new InvalidDataException("Unknown component type in a prefab: " + name);
                s_Types[name] = type;
            }
            return type;
        }

        static void Set(Component component, string member, JsonElement value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = component.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(member, flags | BindingFlags.DeclaredOnly);
                if (field != null) { field.SetValue(component, Convert(value, field.FieldType)); return; }
                var property = t.GetProperty(member, flags | BindingFlags.DeclaredOnly);
                if (property != null) { property.SetValue(component, Convert(value, property.PropertyType)); return; }
            }
            throw new InvalidDataException(component.GetType().Name + " has no member " + member);
        }

        static object Convert(JsonElement value, Type type)
        {
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                var a = value.EnumerateArray().Select(e => e.GetSingle()).ToArray();
                var v = new Vector3(a[0], a[1], a.Length > 2 ? a[2] : 0);
                return type == typeof(Vector3) ? v : (Vector2)v;
            }
            if (type.IsEnum)
                return Enum.Parse(type, value.GetString());
            return value.Deserialize(type);
        }
    }
}

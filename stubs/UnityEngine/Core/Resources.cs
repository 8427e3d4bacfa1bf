// Stand-in for UnityEngine.Resources (Unity engine): text data is read from the Resources folder copied beside the program; any other asset is a blank placeholder (a prefab grows the components asked of it). A ScriptableObject asset (.asset) is made as the class its m_Script names; a prefab file (.prefab) names the components its object carries, how many stages a serialized list of them holds (on its root, or as View.field on a component of its children) and the value of a serialized enum, int or float field; its components get OnValidate, as the editor sends on a save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> _placeholders = new Dictionary<(string, Type), Object>();

        public static string Root
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("RESOURCES_DIR");
                return string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "Resources") : env;
            }
        }

        private static string FindFile(string path)
        {
            var full = Path.Combine(Root, path.Replace('\\', '/'));
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            // Unity's Resources paths ignore case (the board's sprites are asked for in upper case).
            return Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase));
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            var file = FindFile(path);
            // A ScriptableObject asset file (.asset) names its class in m_Script, as Unity's asset files name their script.
            if (file != null && file.EndsWith(".asset") && (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type)))
            {
                var script = System.Text.RegularExpressions.Regex.Match(File.ReadAllText(file), "\"m_Script\"\\s*:\\s*\"([^\"]+)\"").Groups[1].Value;
                var scriptType = script.Length == 0 ? null : AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).FirstOrDefault(t => t != null);
                if (scriptType != null && type.IsAssignableFrom(scriptType)) type = scriptType;
            }
            if (file != null && file.EndsWith(".prefab") && type == typeof(Object)) type = typeof(GameObject);
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            if (typeof(ScriptableObject).IsAssignableFrom(type) && file != null)
            {
                var so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                so.name = Path.GetFileNameWithoutExtension(file);
                return so;
            }
            if (type == typeof(Object)) type = typeof(GameObject);
            var key = (path, type);
            if (_placeholders.TryGetValue(key, out var existing) && existing) return existing;
            var name = Path.GetFileName(path);
            Object placeholder;
            if (type == typeof(GameObject))
            {
                var go = GameObject.Placeholder(name);
                GameObject.Roots.Remove(go);
                go.suspendMessages = true;
                // A prefab file (.prefab) names in m_Components the game's components its object carries.
                if (file != null && file.EndsWith(".prefab"))
                    foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(file), "\"([\\w.]+)\""))
                    {
                        var ct = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(m.Groups[1].Value)).FirstOrDefault(t => t != null);
                        if (ct != null && typeof(Component).IsAssignableFrom(ct)) go.AddComponent(ct);
                    }
                // "field": N gives a serialized list or array of the object's components N blank placeholders (the damage stages a view switches);
                // "View.field": N does so for every component of class View in the prefab, its child objects included.
                if (file != null && file.EndsWith(".prefab"))
                    foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(file), "\"(?:(\\w+)\\.)?(\\w+)\"\\s*:\\s*(\\d+(?:\\.\\d+)?)"))
                        foreach (var c in m.Groups[1].Success ? go.GetComponentsInChildren<Component>(true).Where(x => x.GetType().Name == m.Groups[1].Value) : go.GetComponents<Component>())
                        {
                            var f = Component.SerializedFields(c.GetType()).FirstOrDefault(x => x.Name == m.Groups[2].Value);
                            // "field": N on a serialized enum or int field sets it (the pooled prefab's own type).
                            if (f != null && (f.FieldType.IsEnum || f.FieldType == typeof(int))) { f.SetValue(c, f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, int.Parse(m.Groups[3].Value)) : int.Parse(m.Groups[3].Value)); continue; }
                            // On a serialized float field it sets it (the map camera's target aspect).
                            if (f != null && f.FieldType == typeof(float)) { f.SetValue(c, float.Parse(m.Groups[3].Value, System.Globalization.CultureInfo.InvariantCulture)); continue; }
                            var et = f == null ? null : f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : null;
                            if (et == null || !typeof(Object).IsAssignableFrom(et) && !Component.IsPlainSerializable(et)) continue;
                            // Each item is a child object of the component's own; a plain [Serializable] item (a star's parts) gets its fields filled there.
                            var items = Enumerable.Range(0, int.Parse(m.Groups[3].Value)).Select(i => GameObject.Placeholder(f.Name.TrimStart('_') + i, c.transform))
                                .Select(g => et == typeof(GameObject) ? (object)g : typeof(Object).IsAssignableFrom(et) ? g.GetComponent(et) : Component.NewSerializable(et, g.transform, 1)).ToList();
                            var list = f.FieldType.IsArray ? (System.Collections.IList)Array.CreateInstance(et, items.Count) : (System.Collections.IList)Activator.CreateInstance(f.FieldType);
                            for (var i = 0; i < items.Count; i++) if (list.IsFixedSize) list[i] = items[i]; else list.Add(items[i]);
                            f.SetValue(c, list);
                        }
                // As the editor does when a prefab is saved: its components' OnValidate (a view that collects its sub-views).
                if (file != null && file.EndsWith(".prefab"))
                    foreach (var c in go.GetComponentsInChildren<MonoBehaviour>(true)) FrameLoop.Send(c, "OnValidate");
                placeholder = go;
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                var go = (GameObject)Load(path, typeof(GameObject));
                return go.GetComponent(type);
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type)) placeholder = ScriptableObject.CreateInstance(type);
            else
            {
                try { placeholder = (Object)Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { return null; }
            }
            placeholder.name = name;
            return _placeholders[key] = placeholder;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type type)
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), type)).Where(o => o != null).ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { asset = Load(path, type) };

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}

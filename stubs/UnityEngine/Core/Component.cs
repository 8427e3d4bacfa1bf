// Stand-in for UnityEngine.Component and Behaviour (Unity engine): a component's object, lookups on it, enabled state, and the blank placeholders that fill its empty serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?.transform;
        public override string name { get => _gameObject?.name ?? base.name; set { if (_gameObject != null) _gameObject.name = value; else base.name = value; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;

        internal void Attach(GameObject go) => _gameObject = go;
        internal override void DestroyNow() => FrameLoop.ComponentDestroyed(this);

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => gameObject.GetComponents(results);
        public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => gameObject.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => gameObject.GetComponentsInChildren(includeInactive, result);
        public void GetComponentsInChildren<T>(List<T> result) => gameObject.GetComponentsInChildren(result);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObject.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T GetComponentInParent<T>(bool includeInactive) => gameObject.GetComponentInParent<T>(includeInactive);
        public Component GetComponentInParent(Type type) => gameObject.GetComponentInParent(type);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObject.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(methodName, value, options);

        /// <summary>
        /// A copy, as Unity's, is a new instance given the original's serialized fields: the game's fields that Unity does not
        /// serialize (its listeners, caches, state) hold what the class's initializers give them, not the original's objects.
        /// </summary>
        internal virtual Component CloneComponent()
        {
            var copy = (Component)MemberwiseClone();
            if (GetType().Assembly == typeof(Component).Assembly || GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return copy;
            var fresh = Activator.CreateInstance(GetType(), true);
            var serialized = SerializedFields(GetType());
            for (var t = GetType(); t.Assembly != typeof(Component).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Array.IndexOf(serialized, f) < 0) f.SetValue(copy, f.GetValue(fresh));
            return copy;
        }

        /// <summary>After a deep copy, points the copied fields at the copies of the objects they named.</summary>
        internal void RemapReferences(Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(GetType()))
            {
                var v = f.GetValue(this);
                if (v is Object o && !(o is null) && map.TryGetValue(o, out var m)) f.SetValue(this, m);
                else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                {
                    var copy = (Array)arr.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var me)) copy.SetValue(me, i);
                    f.SetValue(this, copy);
                }
                else if (v is IList list && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                {
                    var copy = (IList)Activator.CreateInstance(f.FieldType);
                    foreach (var e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out var me) ? me : e);
                    f.SetValue(this, copy);
                }
                else if (v is IList data && f.FieldType.IsGenericType && !(v is Array))
                {
                    // A list of plain data is the clone's own, as Unity's copy of a serialized list is.
                    var copy = (IList)Activator.CreateInstance(f.FieldType);
                    foreach (var e in data) copy.Add(CopySerializable(e, map));
                    f.SetValue(this, copy);
                }
                else if (v is Array items && IsPlainSerializable(items.GetType().GetElementType()))
                {
                    var copy = (Array)items.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(CopySerializable(copy.GetValue(i), map), i);
                    f.SetValue(this, copy);
                }
                else if (v != null && IsPlainSerializable(f.FieldType)) f.SetValue(this, CopySerializable(v, map));
            }
        }

        /// <summary>A plain [Serializable] object is the clone's own, its fields pointing at the copies of the objects they named.</summary>
        private static object CopySerializable(object value, Dictionary<Object, Object> map)
        {
            if (value == null || !IsPlainSerializable(value.GetType())) return value;
            var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            foreach (var f in SerializedFields(copy.GetType()))
            {
                var v = f.GetValue(copy);
                if (v is Object o && !(o is null) && map.TryGetValue(o, out var m)) f.SetValue(copy, m);
                else if (v != null && IsPlainSerializable(f.FieldType)) f.SetValue(copy, CopySerializable(v, map));
            }
            return copy;
        }

        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (_fields)
            {
                if (_fields.TryGetValue(type, out var fs)) return fs;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))));
                return _fields[type] = list.ToArray();
            }
        }

        /// <summary>
        /// A behaviour of the game made without a scene: its empty serialized fields of engine or UI types
        /// get blank placeholder objects, children named after the fields; so do its own UI components, a few levels deep.
        /// </summary>
        private static int PlaceholderDepth(Transform transform)
        {
            int depth = 0;
            for (var t = transform; t != null; t = t.parent) if (t.gameObject.isPlaceholder) depth++;
            return depth;
        }

        internal void FillPlaceholders()
        {
            if (GetType().Assembly == typeof(Component).Assembly) return;
            FillPlaceholders(this, transform, 0);
        }

        /// <summary>A plain [Serializable] class (not an engine object): Unity serializes it in place and never leaves it null.</summary>
        internal static bool IsPlainSerializable(Type t) => t.IsClass && !t.IsAbstract && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;

        /// <summary>
        /// The serialized fields of a behaviour, or of a plain [Serializable] object it holds (children go under the given
        /// transform): empty arrays and lists for null ones, a new instance for a plain [Serializable] class left null
        /// (filled in turn, to Unity's depth limit of 10), blank placeholders for engine and UI objects.
        /// </summary>
        internal static void FillPlaceholders(object target, Transform transform, int nesting)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                var ft = f.FieldType;
                // Unity never leaves a serialized array or list null: an empty one stands in.
                if (f.GetValue(target) == null && ft.IsArray && ft.GetArrayRank() == 1) { f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
                if (f.GetValue(target) == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(target, Activator.CreateInstance(ft)); continue; }
                if (f.GetValue(target) == null && IsPlainSerializable(ft) && nesting < 10) { f.SetValue(target, NewSerializable(ft, transform, nesting + 1)); continue; }
                if (!typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract) continue;
                // The game's own UI components (its texts, buttons, images and sub-views) are placeholders
                // too, a few levels deep, so a view's children stay reachable.
                if (ft.Assembly != typeof(Component).Assembly && (!typeof(Component).IsAssignableFrom(ft) || PlaceholderDepth(transform) > 6)) continue;
                if (f.GetValue(target) is Object existing && existing) continue;
                string childName = f.Name.StartsWith("m_") ? f.Name.Substring(2) : f.Name.TrimStart('_');
                Object value;
                if (ft == typeof(GameObject)) value = GameObject.Placeholder(childName, transform);
                else if (ft == typeof(Transform) || ft == typeof(RectTransform))
                {
                    var go = GameObject.Placeholder(childName, transform);
                    value = ft == typeof(RectTransform) ? go.AddComponent<RectTransform>() : go.transform;
                }
                else if (typeof(Component).IsAssignableFrom(ft)) value = GameObject.Placeholder(childName, transform).AddComponent(ft);
                else if (typeof(ScriptableObject).IsAssignableFrom(ft)) value = ScriptableObject.CreateInstance(ft);
                else
                {
                    var ctor = ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    if (ctor == null) continue;
                    value = (Object)ctor.Invoke(null);
                    value.name = childName;
                }
                f.SetValue(target, value);
            }
        }

        /// <summary>A new instance of a plain [Serializable] class, its field initializers run as Unity's do, its own fields filled.</summary>
        internal static object NewSerializable(Type type, Transform transform, int nesting)
        {
            var value = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            FillPlaceholders(value, transform, nesting);
            return value;
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                FrameLoop.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject != null && gameObject.activeInHierarchy && !destroyed;
    }
}

// Stand-in for UnityEngine.GameObject (Unity engine): components, active state, hierarchy lookups, and the blank placeholder prefabs that grow a component when one is asked of them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        /// <summary>A blank placeholder (a loaded prefab, or a filled serialized field): asked for a component it lacks, it adds it.</summary>
        internal bool isPlaceholder;
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var t = components.Any(c => typeof(RectTransform).IsAssignableFrom(c)) ? new RectTransform() : new Transform();
            t.Attach(this);
            this.components.Add(t);
            Roots.Add(this);
            foreach (var c in components)
                if (!typeof(Transform).IsAssignableFrom(c)) AddComponent(c);
        }

        internal static GameObject Placeholder(string name, Transform parent = null)
        {
            var go = new GameObject(name) { isPlaceholder = true, suspendMessages = parent != null && parent.gameObject.suspendMessages };
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is taken as a tag here; Unity rejects a tag that is not defined in the tag
        /// manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => !destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string t) => tag == t;


        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy) FrameLoop.HierarchyActiveChanged(this, !was);
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
                foreach (var d in child.gameObject.SelfAndDescendants()) yield return d;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.ReplaceWith(new RectTransform());
                return transform;
            }
            // DisallowMultipleComponent is not checked, so a second copy is added; Unity refuses
            // it and returns null.
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            c.FillPlaceholders();
            FrameLoop.ComponentAdded(c);
            return c;
        }

        private Component Find(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        private Component FindOrGrow(Type type)
        {
            var c = Find(type);
            if (c == null && isPlaceholder && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type))
                c = AddComponent(type);
            if (c == null && isPlaceholder && (type.IsAbstract || type.IsInterface))
            {
                var concrete = ConcreteComponentFor(type, name);
                if (concrete != null) c = AddComponent(concrete);
            }
            return c;
        }

        // A placeholder asked for an interface or abstract type grows the one concrete component
        // assignable to it whose name is the prefab's name (case aside), else the only assignable one.
        private static readonly Dictionary<Type, List<Type>> concreteTypes = new Dictionary<Type, List<Type>>();
        private static Type ConcreteComponentFor(Type type, string prefabName)
        {
            if (!concreteTypes.TryGetValue(type, out var all))
                concreteTypes[type] = all = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && typeof(Component).IsAssignableFrom(t) && type.IsAssignableFrom(t))
                    .ToList();
            var prefab = (prefabName ?? "").Replace("(Clone)", "").Trim();
            var byName = all.Where(t => string.Equals(t.Name, prefab, StringComparison.OrdinalIgnoreCase)).ToList();
            if (byName.Count == 1) return byName[0];
            return all.Count == 1 ? all[0] : null;
        }

        public T GetComponent<T>() => (T)(object)FindOrGrow(typeof(T));
        public Component GetComponent(Type type) => FindOrGrow(type);
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var found = SelfAndDescendants().Where(g => includeInactive || g.activeInHierarchy).Select(g => g.Find(type)).FirstOrDefault(c => c != null);
            return found ?? (isPlaceholder ? FindOrGrow(type) : null);
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            SelfAndDescendants().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> result) => GetComponentsInChildren(false, result);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) =>
            SelfAndDescendants().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents(type)).ToArray();

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);
        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    var c = t.gameObject.Find(type);
                    if (c != null) return c;
                }
            return isPlaceholder ? FindOrGrow(type) : null;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // options is ignored, so a message with no receiver passes silently; Unity logs an
            // error under RequireReceiver.
            foreach (var c in components.OfType<MonoBehaviour>().ToList()) FrameLoop.Send(c, methodName, value);
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var g in SelfAndDescendants().ToList()) g.SendMessage(methodName, value, options);
        }

        public static GameObject Find(string name)
        {
            foreach (var root in Roots.ToList())
                foreach (var g in root.SelfAndDescendants())
                    if (g.activeInHierarchy && (g.name == name || g.transform.Path().EndsWith("/" + name.TrimStart('/')) || g.transform.Path() == name)) return g;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Roots.ToList().SelectMany(r => r.SelfAndDescendants()).Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        internal GameObject CloneHierarchy(Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(name) { isPlaceholder = isPlaceholder, tag = tag, layer = layer };
            copy._activeSelf = _activeSelf;
            copy.suspendMessages = true;
            map[this] = copy;
            copy.transform.ReplaceWith((Transform)transform.CloneComponent());
            map[transform] = copy.transform;
            copy.transform.CopyPose(transform);
            if (parent != null) copy.transform.SetParent(parent, false);
            for (int i = 1; i < components.Count; i++)
            {
                var c = components[i].CloneComponent();
                c.Attach(copy);
                copy.components.Add(c);
                map[components[i]] = c;
            }
            foreach (var child in transform.children.ToList())
                child.gameObject.CloneHierarchy(map, copy.transform);
            if (parent == null || map.ContainsKey(parent)) { }
            foreach (var c in copy.components) c.RemapReferences(map);
            return copy;
        }

        /// <summary>Set on prefab assets and on copies being built: no messages reach their behaviours.</summary>
        internal bool suspendMessages;

        internal void ActivateClone()
        {
            foreach (var g in SelfAndDescendants()) g.suspendMessages = false;
            foreach (var g in SelfAndDescendants().ToList())
                foreach (var c in g.components.ToList()) FrameLoop.ComponentAdded(c);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToList()) child.gameObject.DestroyNow();
            foreach (var c in components.Skip(1).ToList()) FrameLoop.ComponentDestroyed(c);
            transform.destroyed = true;
            transform.DetachFromParent();
            Roots.Remove(this);
            base.DestroyNow();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}

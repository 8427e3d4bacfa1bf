// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity UI): the MonoBehaviour every UI component derives from; its messages are virtual, a copy gets fresh runtime events.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnValidate() { }
        protected virtual void Reset() { }
        protected virtual void OnRectTransformDimensionsChange() { }
        protected virtual void OnBeforeTransformParentChanged() { }
        protected virtual void OnTransformParentChanged() { }
        protected virtual void OnDidApplyAnimationProperties() { }
        protected virtual void OnCanvasGroupChanged() { }
        protected virtual void OnCanvasHierarchyChanged() { }

        public virtual bool IsActive() => isActiveAndEnabled;
        public bool IsDestroyed() => this == null;

        /// <summary>UI objects live on rect transforms; an object made with a plain transform gets one.</summary>
        internal RectTransform EnsureRectTransform() => gameObject.AddComponent<RectTransform>();

        /// <summary>
        /// A part a scene would always have wired (a scroll view's content, a field's text): on a blank
        /// placeholder control left without one, a blank child of that type is made for it.
        /// </summary>
        internal T PlaceholderPart<T>(ref T field, string partName) where T : Component
        {
            if (field == null && gameObject != null && gameObject.isPlaceholder)
                field = (T)(object)GameObject.Placeholder(partName, transform).AddComponent(typeof(T));
            return field;
        }

        /// <summary>A copy keeps no runtime listeners of the original and owns its own lists.</summary>
        internal override Component CloneComponent()
        {
            var copy = base.CloneComponent();
            for (var t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    var v = f.GetValue(copy);
                    if (v is UnityEventBase) f.SetValue(copy, Activator.CreateInstance(v.GetType()));
                    else if (v is IList list && !(v is Array) && v.GetType().GetConstructor(Type.EmptyTypes) != null)
                    {
                        var l = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in list) l.Add(e);
                        f.SetValue(copy, l);
                    }
                }
            return copy;
        }
    }
}

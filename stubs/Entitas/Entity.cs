// Stand-in for Entitas (ECS library): an entity holding its components by index, with pooling and owner counting.
using System.Collections.Generic;

namespace Entitas {

    public class Entity : IEntity {

        public event EntityComponentChanged OnComponentAdded;
        public event EntityComponentChanged OnComponentRemoved;
        public event EntityComponentReplaced OnComponentReplaced;
        public event EntityEvent OnEntityReleased;
        public event EntityEvent OnDestroyEntity;

        int _creationIndex;
        bool _isEnabled;
        IComponent[] _components;
        Stack<IComponent>[] _componentPools;
        ContextInfo _contextInfo;
        IAERC _aerc;

        public int creationIndex { get { return _creationIndex; } }
        public bool isEnabled { get { return _isEnabled; } }

        public void Initialize(int creationIndex, int totalComponents, Stack<IComponent>[] componentPools, ContextInfo contextInfo, IAERC aerc) {
            _components = new IComponent[totalComponents];
            _componentPools = componentPools;
            _contextInfo = contextInfo;
            // A null aerc is kept as is here, so Retain then throws; Entitas falls back to its own
            // SafeAERC.
            _aerc = aerc;
            Reactivate(creationIndex);
        }

        public void Reactivate(int creationIndex) {
            _creationIndex = creationIndex;
            _isEnabled = true;
        }

        public void AddComponent(int index, IComponent component) {
            if (!_isEnabled) {
                throw new EntitasException("Cannot add " + ComponentName(index) + " to " + this + "!", "The entity is destroyed.");
            }
            if (HasComponent(index)) {
                throw new EntitasException("Cannot add " + ComponentName(index) + " to " + this + "!", "The entity already has it; use ReplaceComponent.");
            }
            _components[index] = component;
            if (OnComponentAdded != null) {
                OnComponentAdded(this, index, component);
            }
        }

        public void RemoveComponent(int index) {
            if (!_isEnabled) {
                throw new EntitasException("Cannot remove " + ComponentName(index) + " from " + this + "!", "The entity is destroyed.");
            }
            if (!HasComponent(index)) {
                throw new EntitasException("Cannot remove " + ComponentName(index) + " from " + this + "!", "The entity does not have it.");
            }
            SetComponent(index, null);
        }

        public void ReplaceComponent(int index, IComponent component) {
            if (!_isEnabled) {
                throw new EntitasException("Cannot replace " + ComponentName(index) + " on " + this + "!", "The entity is destroyed.");
            }
            if (HasComponent(index)) {
                SetComponent(index, component);
            } else if (component != null) {
                AddComponent(index, component);
            }
        }

        /// <summary>
        /// Swaps the component at index (null removes it), tells the listeners, then pools the one it held.
        /// </summary>
        void SetComponent(int index, IComponent component) {
            var previous = _components[index];
            _components[index] = component;
            if (component != null) {
                if (OnComponentReplaced != null) {
                    OnComponentReplaced(this, index, previous, component);
                }
            } else if (OnComponentRemoved != null) {
                OnComponentRemoved(this, index, previous);
            }
            if (previous != component) {
                GetComponentPool(index).Push(previous);
            }
        }

        public IComponent GetComponent(int index) {
            if (!HasComponent(index)) {
                throw new EntitasException("Cannot get " + ComponentName(index) + " from " + this + "!", "The entity does not have it.");
            }
            return _components[index];
        }

        public int[] GetComponentIndices() {
            var indices = new List<int>();
            for (int i = 0; i < _components.Length; i++) {
                if (_components[i] != null) {
                    indices.Add(i);
                }
            }
            return indices.ToArray();
        }

        public bool HasComponent(int index) {
            return _components[index] != null;
        }

        public bool HasComponents(int[] indices) {
            foreach (var index in indices) {
                if (_components[index] == null) {
                    return false;
                }
            }
            return true;
        }

        public bool HasAnyComponent(int[] indices) {
            foreach (var index in indices) {
                if (_components[index] != null) {
                    return true;
                }
            }
            return false;
        }

        public void RemoveAllComponents() {
            for (int i = 0; i < _components.Length; i++) {
                if (_components[i] != null) {
                    SetComponent(i, null);
                }
            }
        }

        public Stack<IComponent> GetComponentPool(int index) {
            var pool = _componentPools[index];
            if (pool == null) {
                pool = new Stack<IComponent>();
                _componentPools[index] = pool;
            }
            return pool;
        }

        public T CreateComponent<T>(int index) where T : new() {
            var pool = GetComponentPool(index);
            return pool.Count > 0 ? (T)pool.Pop() : new T();
        }

        public void Retain(object owner) {
            _aerc.Retain(owner);
        }

        /// <summary>
        /// When the last owner lets go, OnEntityReleased fires; the context then takes the entity back for reuse.
        /// </summary>
        public void Release(object owner) {
            _aerc.Release(owner);
            if (_aerc.retainCount == 0 && OnEntityReleased != null) {
                OnEntityReleased(this);
            }
        }

        public void RemoveAllOnEntityReleasedHandlers() {
            OnEntityReleased = null;
        }

        /// <summary>
        /// Asks the owning context to destroy this entity.
        /// </summary>
        public void Destroy() {
            if (!_isEnabled) {
                throw new EntitasException("Cannot destroy " + this + "!", "The entity is already destroyed.");
            }
            if (OnDestroyEntity != null) {
                OnDestroyEntity(this);
            }
        }

        /// <summary>
        /// Called by the context: drops every component, disables the entity and forgets its component listeners.
        /// </summary>
        public void InternalDestroy() {
            // Components are dropped before the entity is disabled, so removal listeners still see
            // isEnabled true; Entitas disables the entity first.
            RemoveAllComponents();
            _isEnabled = false;
            OnComponentAdded = null;
            OnComponentReplaced = null;
            OnComponentRemoved = null;
            OnDestroyEntity = null;
        }

        string ComponentName(int index) {
            return _contextInfo != null && index < _contextInfo.componentNames.Length
                ? _contextInfo.componentNames[index]
                : index.ToString();
        }

        public override string ToString() {
            var names = new List<string>();
            foreach (var index in GetComponentIndices()) {
                names.Add(ComponentName(index));
            }
            return "Entity_" + _creationIndex + "(" + string.Join(", ", names) + ")";
        }
    }
}

// Stand-in for Entitas (ECS library): owner counting that refuses double retains and unknown releases.
using System.Collections.Generic;

namespace Entitas {

    public sealed class SafeAERC : IAERC {

        readonly IEntity _entity;
        readonly HashSet<object> _owners = new HashSet<object>();

        public SafeAERC(IEntity entity) {
            _entity = entity;
        }

        public int retainCount { get { return _owners.Count; } }

        public void Retain(object owner) {
            if (!_owners.Add(owner)) {
                throw new EntitasException("Cannot retain " + _entity + "!", owner + " already retains it.");
            }
        }

        public void Release(object owner) {
            if (!_owners.Remove(owner)) {
                throw new EntitasException("Cannot release " + _entity + "!", owner + " does not retain it.");
            }
        }
    }
}

using UnityEngine;

namespace Core
{
    /// <summary>
    /// MonoBehaviour base whose enable, disable, start and destroy messages subclasses override.
    /// </summary>
    public abstract class BehaviourComponent : MonoBehaviour
    {
        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        private void Start()
        {
            OnStart();
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }
}

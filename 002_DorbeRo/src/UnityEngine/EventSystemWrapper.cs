/*
 * Holds one EventSystem in a static slot, registered by each wrapper's Awake, and lets several
 * callers switch it off by string id. The system is enabled only while no id is holding it off.
 * The static members all go through current, so they throw if no wrapper has woken yet.
 */
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace UnityEngine
{
    [RequireComponent(typeof(EventSystem))]
    public class EventSystemWrapper : MonoBehaviour
    {
        [SerializeField] private EventSystem _eventSystem;
        private static readonly HashSet<string> _hashSet = new HashSet<string>();
        private static EventSystem _current;

        public static EventSystem current
        {
            get { return _current; }

            set
            {
                // A null assignment is ignored, so the last non-null system that was registered
                // stays current.
                if (value != null)
                {
                    _current = value;
                }
            }
        }

        public static bool Exists
        {
            get { return null != _current; }
        }

        public static bool IsPointerOverGameObject()
        {
            // A disabled system counts as "pointer over UI", so callers that use this check treat
            // input as blocked.
            return current.IsPointerOverGameObject() || !current.enabled;
        }

        public static bool IsPointerOverGameObject(int pointerId)
        {
            return current.IsPointerOverGameObject(pointerId) || !current.enabled;
        }

        public static void SetEnable( string id, bool value )
        {
            // The set ignores duplicates. Disabling "a" twice and then enabling "a" once
            // re-enables the system, but with "a" and "b" both disabled, enabling "a" alone leaves
            // it off.
            if (value)
                _hashSet.Remove( id );
            else
                _hashSet.Add( id );

            current.enabled = 0 == _hashSet.Count;
        }

        public static void SetEnable()
        {
            // Drops every id that was holding the system off, so the system becomes enabled.
            _hashSet.Clear();
            current.enabled =  0 == _hashSet.Count;
        }

        private void Awake()
        {
            if (_eventSystem == null)
            {
                _eventSystem = GetComponent<EventSystem>();
            }

            current = _eventSystem;
        }        
    }
}

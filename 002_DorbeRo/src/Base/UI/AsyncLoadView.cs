/*
 * Window view that holds an optional spinner object, the Container that async-loaded child content
 * is parented under, and the child prefab name set by the mediator.
 */
using UnityEngine;

namespace Base.UI
{
    public class AsyncLoadView : BaseWindowView
    {
        [SerializeField] private GameObject _spinner;
        [SerializeField] private GameObject _container;

        private string _prefabName;

        public bool ShowSpinner
        {
            // Reads false when no spinner object is assigned.
            get => _spinner != null && _spinner.activeSelf;
            set
            {
                if (_spinner != null)
                {
                    _spinner.gameObject.SetActive(value);
                }
            }
        }

        public string PrefabName
        {
            get => _prefabName;
            set => _prefabName = value;
        }

        public GameObject Container => _container;
    }
}

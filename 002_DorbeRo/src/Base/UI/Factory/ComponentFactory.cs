/*
 * Clones one prefab under an optional parent and returns a component of the requested type from
 * the new object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI.Factory
{
    public class ComponentFactory : MonoBehaviour
    {
        [SerializeField]
        private GameObject _prefab;
        [SerializeField]
        private Transform _content;

        //------------------------------------------------------------------------------------
        //                                      METHODS
        //------------------------------------------------------------------------------------

        public T Get<T>() where T : MonoBehaviour
        {
            var go = Instantiate(_prefab);
            if (null == go)
            {
                return null;
            }

            if (null != _content)
            {
                go.transform.SetParent(_content, false);
            }

            if (!go.activeSelf)
            {
                // A clone of an inactive prefab starts inactive, so it is switched on before it is
                // returned.
                go.SetActive(true);
            }

            // If the prefab has no component of type T, null is returned, but the new object stays
            // in the scene.
            return go.GetComponent<T>();
        }
    }
}

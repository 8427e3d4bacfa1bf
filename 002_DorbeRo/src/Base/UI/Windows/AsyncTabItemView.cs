/*
 * Component that the tab window looks up on each instantiated tab prefab.
 */
using UnityEngine;

namespace Base.UI.Windows
{
    public class AsyncTabItemView : MonoBehaviour
    {
    }
}

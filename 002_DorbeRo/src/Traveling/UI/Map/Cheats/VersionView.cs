using UnityEngine;
using UnityEngine.UI;

namespace Traveling.UI.Map.Cheats
{
    /// <summary>
    /// The build version line of the debug HUD.
    /// </summary>
    public class VersionView : MonoBehaviour
    {
        public Text _version;
    }
}

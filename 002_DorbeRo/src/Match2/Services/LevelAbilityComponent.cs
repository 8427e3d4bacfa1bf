using Match2.Views;
using UnityEngine;

namespace Match2.Services
{
    /// <summary>
    /// Holds the ability's view together with its container position.
    /// </summary>
    public class LevelAbilityComponent
    {
        public Vector3 ContainerPosition { get; set; }

        public AbilityItemView ItemView;
    }
}

/*
 * Holds serialized references to four ability objects and one container object, and exposes each
 * through a read-only property. The fields are private and have no setters here, so each value
 * comes only from what the inspector assigns in the scene or prefab. An unassigned reference is
 * returned as null.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dorbero.UI.Components
{
    public class AbilityComponent : MonoBehaviour
	{
        #region private and protected fields ----------------------------------

        [SerializeField]
        private GameObject _crossFireWorks;
        [SerializeField]
        private GameObject _hammer;
        [SerializeField]
        private GameObject _rocketmaker;
		[SerializeField]
		private GameObject _colorMagnet;
		[SerializeField]
		private GameObject _abilityContainer;

		#endregion -------------------------------------------------------------

		#region accessors -----------------------------------------------------

		public GameObject AbilityContainer { get { return _abilityContainer; } }
		public GameObject CrossFireWorks { get { return _crossFireWorks; } }
		public GameObject Hammer { get { return _hammer; } }
		public GameObject RocketMaker { get { return _rocketmaker; } }
		public GameObject ColorMagnet { get { return _colorMagnet; } }
        #endregion -------------------------------------------------------------
	}
}

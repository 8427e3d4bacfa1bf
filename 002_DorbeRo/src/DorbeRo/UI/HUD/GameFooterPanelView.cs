/*
 * Footer HUD view. It exposes the boosters container and the level ability view, and forwards
 * settings button clicks to one subscriber list through the SettingscClickedSignal event.
 */
using System;
using Base.Managers;
using Base.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.HUD
{
    public class GameFooterPanelView : MonoBehaviour
    {
		
        [SerializeField] private ButtonBehaviour _settingsButton;

        [SerializeField] private Transform _boostersContainer;
        [SerializeField] private LevelAbilityView _levelAbility;

		#region Signals

		private readonly OneListener _settingscClickedSignal = new OneListener();

		#endregion

		#region Events

		/// <summary>
		/// Subscribers are stored in the OneListener field, so they stay registered across enable
		/// and disable cycles. Only the button hookup below is toggled.
		/// </summary>
		public event Action SettingscClickedSignal
		{
			add => _settingscClickedSignal.Add(value);
			remove => _settingscClickedSignal.Remove(value);
		}

        #endregion

        public Transform BoostersContainer => _boostersContainer;
        public LevelAbilityView LevelAbility => _levelAbility;

        /// <summary>
        /// worldPositionStays false keeps the item's local layout values relative to the container.
        /// SetAsLastSibling puts each new booster after those already added.
        /// </summary>
        public void AddBoosterItem(GameObject item)
        {
            item.transform.SetParent(_boostersContainer, worldPositionStays: false);
            item.transform.SetAsLastSibling();
        }

        #region MonoBehaviour
        /// <summary>
        /// The click hookup follows the object's active state. It is added on enable and removed on
        /// disable, so the button is connected only while the footer is active.
        /// </summary>
        private void OnEnable()
        {
			UIUtils.AddClickListener(_settingsButton, _settingscClickedSignal);
        }

        private void OnDisable()
        {
			UIUtils.RemoveClickListener(_settingsButton, _settingscClickedSignal);
        }
        #endregion
    }
}

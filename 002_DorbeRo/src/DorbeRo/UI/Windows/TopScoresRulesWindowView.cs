/*
 * Rules window view. It writes the rule texts and a set of cup ticket labels, and forwards
 * continue-button clicks through OnContinueClickedEvent.
 */
using System;
using System.Linq;

using Base.UI;
using Traveling.UI.Windows.ABR;

using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.Windows
{
    /// @ingroup UiWindowsTopScoresRulesWindow
    public sealed class TopScoresRulesWindowView : BaseWindowView
    {
        [SerializeField] private TextOverride       _mainRulesDescriptionText;
        [SerializeField] private TextOverride       _detailRulesDescriptionText;
        [SerializeField] private TextOverride[]     _cupTicketsTexts;
        [SerializeField] private ButtonBehaviour    _continueButton;

        public event Action OnContinueClickedEvent = () => { };
        
        public string MainRulesDescriptionText      { set { if(_mainRulesDescriptionText   != null) _mainRulesDescriptionText.text   = value; } }
        public string DetailRulesDescriptionText    { set { if(_detailRulesDescriptionText != null) _detailRulesDescriptionText.text = value; } }
        /// <summary>
        /// Writes values by index only when the label array is assigned, has the same length as
        /// value and contains no null entries. For example, three labels given four strings are
        /// left unchanged.
        /// </summary>
        public string[] CupTicketsTexts
        {
            set
            {
                if(_cupTicketsTexts == null ||
                   _cupTicketsTexts.Length != value.Length ||
                  _cupTicketsTexts.Any(c => c == null))
                    return;

                for(int i = 0; i < _cupTicketsTexts.Length; i++)
                    _cupTicketsTexts[i].text = value[i];
            }
        }

        /// <summary>
        /// The listener is added on enable and removed on disable, so enabling again never adds a
        /// second listener.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            UIUtils.AddClickListener(_continueButton, OnContinueClickedCallback);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            UIUtils.RemoveClickListener(_continueButton, OnContinueClickedCallback);
        }
    
        private void OnContinueClickedCallback() =>
            OnContinueClickedEvent.Invoke();
    }
}

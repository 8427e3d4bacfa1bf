/*
 * Unity view for the analytics cheat panel. It turns button clicks into plain events for its
 * mediator and plays the HUD show and hide animations on its animator. Every event starts with an
 * empty handler, so raising it needs no null check. OnEnable wires only the main toggle button and
 * the first-deposit button, and OnDisable removes them.
 */
using UnityEngine;
using UnityEngine.UI;
using Base.UI;
using System;
using DorbeRo.Constants;

namespace Traveling.UI.Map.Cheats
{
    public class AnalyticsCheatsView : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator = null;
        [SerializeField]
        private Button _button = null;

        /// <summary>
        /// FormerlySerializedAs keeps the button reference that scenes and prefabs saved under the
        /// older field name.
        /// </summary>
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("_currencyLeft")]
        private Button _firstDeposit = null;
        [SerializeField]
        private Button _currencyRight = null;
        [SerializeField]
        private Button _currencyAdd = null;
        [SerializeField]
        private Button _currencySub = null;
        [SerializeField]
        private TMPro.TextMeshProUGUI _currencyName = null;
        [SerializeField]
        private UnityEngine.UI.ButtonLabel _skipTutorialButton = null;
        [SerializeField]
        private UnityEngine.UI.Button _resetClientProgressButton;
        [SerializeField]
        private UnityEngine.UI.Button _resetServerProgressButton;
        [SerializeField]
        private UnityEngine.UI.Button _resetBothProgressButton;

        /// <summary>
        /// The empty lambda is a delegate private to this class that outside code cannot
        /// unsubscribe, so ChanceActivity() here never hits a null delegate.
        /// </summary>
        public event Action ChanceActivity = () =>
        {
        };
        public event Action OnFirstDepositEvent = () =>
        {
        };
        public event Action OnLevel200 = () =>
        {
        };
        public event Action OnCompleteTutorial = () =>
        {
        };
        public event Action OnSecondDeposit = () =>
        {
        };
        public event Action OnLevel50 = () =>
        {
        };
        public event Action OnLevel7Retention = () =>
        {
        };
        public event Action OnDay30Retention = () =>
        {
        };

        /// <summary>
        /// Listeners are added on enable and removed on disable, so re-enabling the object does not
        /// stack duplicate handlers.
        /// </summary>
        private void OnEnable()
        {
            UIUtils.AddClickListener(_button, OnActivity);
            UIUtils.AddClickListener(_firstDeposit, OnFirstDeposit);
        }

        private void OnDisable()
        {
            UIUtils.RemoveClickListener(_button, OnActivity);
            UIUtils.RemoveClickListener(_firstDeposit, OnFirstDeposit);
        }

        private void OnSkipTutorialClicked()
        {
            // The empty default handler means this check always passes.
            if (OnLevel7Retention != null)
            {
                OnLevel7Retention();
            }
        }

        private void OnCurrencySub()
        {
            OnLevel50();
        }

        private void OnCurrencyAdd()
        {
            OnSecondDeposit();
        }

        private void OnCurrencyRight()
        {
            OnCompleteTutorial();
        }

        private void OnFirstDeposit()
        {
            OnFirstDepositEvent();
        }

        private void OnActivity()
        {
            ChanceActivity();

        }

        public void SetCurrencyName(string text)
        {
            _currencyName.text = text;
        }

        /// <summary>
        /// Virtual, so a derived view can replace how the panel is shown; HideCheatPanel has no
        /// such hook.
        /// </summary>
        public virtual void ShowCheatPanel()
        {
            // Plays the show state by name on the assigned animator, which must contain a state
            // with that name.
            _animator.Play(AnimationConstants.HUD_SHOW);
        }

        public void HideCheatPanel()
        {
            _animator.Play(AnimationConstants.HUD_HIDE);
        }
    }
}

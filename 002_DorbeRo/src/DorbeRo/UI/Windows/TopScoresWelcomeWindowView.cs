using System;

using Base.UI;

using Traveling.UI.Windows.ABR;

using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.Windows
{
    public sealed class TopScoresWelcomeWindowView : BaseWindowView
    {

        //! timer showing time until new leaderboard is uploaded
        [SerializeField]
        private TextOverride _timerText;

        //! position where character will be spawned on welcome screen
        [SerializeField]
        private Transform _characterContainer;

        //! some welcome text
        [SerializeField]
        private TextOverride _welcomeText;

        //! button confirming that player had read the rules and closing welcome info
        [SerializeField]
        private ButtonBehaviour _continueButton;

        public event Action OnContinueClickedEvent = () => { };

        public string TimerText  {  set {  if(_timerText != null) _timerText.text = value;  }   }

        public Transform CharacterContainer{  get{  return _characterContainer;  }   }

        public string WelcomeText{  set {   if(_welcomeText != null) _welcomeText.text = value;  }  }

        /// <summary>
        /// The listener lives only while enabled, so hidden views raise no continue clicks.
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

        private void OnContinueClickedCallback()
        {
            OnContinueClickedEvent.Invoke();
        }
    }
}

using Managers;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;
using Base.Managers;
using Base.UI;

namespace DorbeRo.UI.Windows
{
    /// <summary>
    /// Base mediator for windows that type out a localized message next to a spawned character.
    /// Subclasses give the text and may override the page size. ShowStart subscribes to the
    /// per-frame TICK and fills the labels. It then splits the text into a queue of pages with
    /// DiscreteText.MessageSplit, spawns the character when the view has a container, and starts
    /// the first page. Each tick advances the current DiscreteText by Time.deltaTime and copies its
    /// Text to the view. Continue plays the tap sound, disables the button and closes. HideEnd
    /// detaches the tick and despawns the character. Back is empty, so back or escape input does
    /// not close these windows.
    /// </summary>
    public abstract class DiscreteMessageMediator<TView> : BaseWindowMediator<TView, WindowData>
        where TView : DiscreteMessageView
    {
        [Injection.Inject] protected ITBLocalizationManager _localizationManager;
        [Injection.Inject] private ITimer _timer;
        [Injection.Inject] private ICharacterManager _characterManager;
        [Injection.Inject] private ISoundManager _soundManager;

        /// <summary>
        /// Pages produced by MessageSplit. UpdateDiscreteText takes one page from the front per
        /// call.
        /// </summary>
        private System.Collections.Generic.Queue<string> _messageQueue;
        /// <summary>
        /// Page currently being revealed. It is null until the first page is dequeued, and OnTick
        /// does nothing while it is null.
        /// </summary>
        private DiscreteText _discreteText;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            Target.CONTINUE += OnContinueClickedCallback;
        }

        public override void UnMediate()
        {
            base.UnMediate();
            Target.CONTINUE -= OnContinueClickedCallback;
        }

        public override void ShowStart()
        {
            base.ShowStart();
            _timer.TICK += OnTick;

            UpdateView();
        }

        public override void HideEnd()
        {
            base.HideEnd();
            _timer.TICK -= OnTick;

            _characterManager.Despawn();
        }

        private void UpdateView()
        {
            Target.CharacterNameText = _localizationManager.Localize("INFO_POINT_POPUP_CHARACTER_NAME");
            Target.PlayButtonText = _localizationManager.Localize("Next");
            // The page size comes from GetCharactersCountInPage, for example 150 for the welcome
            // message or -1 from the base.
            _messageQueue = DiscreteText.MessageSplit(GetDiscreteMessageText(), GetCharactersCountInPage());

            if (Target.CharacterContainer != null)
            {
                // Placed at a fixed local offset with a 0.8 scale argument. Without a container,
                // no character is spawned, but HideEnd still calls Despawn.
                _characterManager.Spawn(new Vector3(17, -378), Target.CharacterContainer, 0.8f);
                _characterManager.PlayAnimation(CharacterAnimationType.Idle);
            }

            Target.ContinueButtonInteractable = true;
            UpdateDiscreteText();
        }

        /// <summary>
        /// The base returns -1, which is passed unchanged to MessageSplit. Subclasses override this
        /// to set their own page length.
        /// </summary>
        protected virtual int GetCharactersCountInPage()
        {
            return -1;
        }
        protected abstract string GetDiscreteMessageText();

        private void UpdateDiscreteText()
        {
            // An empty queue leaves _discreteText unchanged, so an empty message shows nothing.
            if (_messageQueue.Count > 0)
            {
                _discreteText = new DiscreteText(_messageQueue.Dequeue());
            }
        }

        private void OnTick()
        {
            if (_discreteText != null)
            {
                _discreteText.Update(Time.deltaTime);
                Target.MessageText = _discreteText.Text;
            }
        }

        private void OnContinueClickedCallback()
        {
            _soundManager.Play(AudioNames.TapButtonSound, 1f);
            // The button is disabled before Close, so a second press cannot replay the sound or
            // close again.
            Target.ContinueButtonInteractable = false;
            Close(false);
        }

        public override void Back(bool byEscapeClick = false) { }
    }
}

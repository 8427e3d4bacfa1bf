/*
 * A cheat row for one level's progress. It shows the level number and index, draws the button for
 * the current state and the earned stars at full opacity, and dims the rest to half alpha.
 * Clicking a state or star button writes straight into the model and raises OnChangedEvent with
 * that same instance. The row does not redraw itself after a click.
 */
using System;
using TMPro;
using Traveling.Managers.Map;
using UnityEngine;
using UnityEngine.UI;

namespace Traveling.UI.Map.Cheats
{
    public class MapCheatsLevelItemView : BaseView<MapPointProgress>
    {
        [SerializeField] private TextMeshProUGUI _levelNumberText;
        [SerializeField] private TextMeshProUGUI _levelIndexText;
        [SerializeField] private Button _closedButton;
        [SerializeField] private Button _openedButton;
        [SerializeField] private Button _passedButton;
        [SerializeField] private Button[] _starButtons;

        public event Action<int> OnStarCountChangedEvent = _ => { };
        public event Action<int> OnLevelAvailableEvent = _ => { };
        public event Action<MapPointProgress> OnChangedEvent = _ => { };

        public override void UpdateView()
        {
            if (Model == null)
                return;

            _levelNumberText.text = $"Number {Model.LevelNumber}";
            _levelIndexText.text = $"Index {Model.LevelIndex}";
            
            // Exactly one state button is shown opaque at a time, because each compares against a
            // different state.
            _closedButton.image.color = Model.State == MapPointStates.Closed ? Color.white : new Color(1,1,1,0.5f);
            _openedButton.image.color = Model.State == MapPointStates.Opened ? Color.white : new Color(1,1,1,0.5f);
            _passedButton.image.color = Model.State == MapPointStates.Passed ? Color.white : new Color(1,1,1,0.5f);

            for (int i = 0; i < _starButtons.Length; ++i)
            {
                // Example: with StarsCount 2 and three buttons, the first two are opaque and the
                // third is dimmed.
                _starButtons[i].image.color = i < Model.StarsCount ? Color.white : new Color(1,1,1,0.5f);
            }

            // Remove-then-add keeps one listener per button across repeated redraws.
            _closedButton.onClick.RemoveListener(OnClosedClickedCallback);
            _closedButton.onClick.AddListener(OnClosedClickedCallback);
            _openedButton.onClick.RemoveListener(OnOpenedClickedCallback);
            _openedButton.onClick.AddListener(OnOpenedClickedCallback);
            _passedButton.onClick.RemoveListener(OnPassedClickedCallback);
            _passedButton.onClick.AddListener(OnPassedClickedCallback);
            
            // At least three star buttons are needed, or these fixed indexes throw.
            _starButtons[0].onClick.RemoveListener(OnOneStarsClickedCallback);
            _starButtons[0].onClick.AddListener(OnOneStarsClickedCallback);
            _starButtons[1].onClick.RemoveListener(OnTwoStarsClickedCallback);
            _starButtons[1].onClick.AddListener(OnTwoStarsClickedCallback);
            _starButtons[2].onClick.RemoveListener(OnThreeStarsClickedCallback);
            _starButtons[2].onClick.AddListener(OnThreeStarsClickedCallback);
        }

        private void OnClosedClickedCallback()
        {
            // Mutates the shared model in place, so every holder of this object sees the new state
            // at once.
            Model.State = MapPointStates.Closed;
            OnChangedEvent(Model);
        }

        private void OnOpenedClickedCallback()
        {
            Model.State = MapPointStates.Opened;
            OnChangedEvent(Model);
        }

        private void OnPassedClickedCallback()
        {
            Model.State = MapPointStates.Passed;
            OnChangedEvent(Model);
        }

        private void OnOneStarsClickedCallback()
        {
            // Sets a fixed star count and leaves the state untouched.
            Model.StarsCount = 1;
            OnChangedEvent(Model);
        }
        
        private void OnTwoStarsClickedCallback()
        {
            Model.StarsCount = 2;
            OnChangedEvent(Model);
        }
        
        private void OnThreeStarsClickedCallback()
        {
            Model.StarsCount = 3;
            OnChangedEvent(Model);
        }
    }
}

/*
 * View for the hill-climb lives panel. It hosts an instantiated lives icon whose child
 * TextOverride shows the count, plus a timer label, and forwards button clicks through
 * ClickedSignal while enabled.
 */
using System;
using Base.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.HUD.Lives
{
    public class HillClimbLivesPanelView : MonoBehaviour
    {
        [SerializeField]
        private Transform livesIconRoot;		
        [SerializeField] 
        private TextOverride timerText;
        [SerializeField] 
        private ButtonBehaviour button;

        private GameObject _livesIconGO;
        /// <summary>
        /// Found inside the instantiated icon, so it stays null until SetLivesIcon runs.
        /// </summary>
        private TextOverride _livesCountText;
        
        private readonly OneListener _clickedSignal = new OneListener();
        
        public event Action ClickedSignal
        {
            add { _clickedSignal.Add(value); }
            remove { _clickedSignal.Remove(value); }
        }

        public void SetLivesCountText(string livesCountText)
        {
            // Does nothing before an icon has been loaded.
            if (_livesCountText != null)
            {
                _livesCountText.text = livesCountText;
            }
        }
        
        public void SetTimerText(string text)
        {
            timerText.text = text;
        }

        public void SetLivesIcon(MVC.Unity.PrefabResult result)
        { 
            // A second call replaces the icon: the old instance is destroyed before the new one is
            // created, so only one icon exists under livesIconRoot.
            if (_livesIconGO)
            {
                Destroy(_livesIconGO);
            }

            _livesIconGO = result.Instantiate();
            // Passing false keeps the prefab's local layout instead of its world position.
            _livesIconGO.transform.SetParent(livesIconRoot, false);
            _livesCountText = _livesIconGO.GetComponentInChildren<TextOverride>();      
        }
        
        private void OnEnable()
        {
            UIUtils.AddClickListener(button, _clickedSignal);
        }
        
        private void OnDisable()
        {
            UIUtils.RemoveClickListener(button, _clickedSignal);
        }
    }
}

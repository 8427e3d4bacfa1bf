/*
 * Panel view for the title, target items, lives icon and close button. Elements arrive already
 * instantiated and are appended to their containers. The lives icon supplies the text that
 * SetLivesText writes, so it must be added first. The close button drives CloseClick only while
 * the panel is enabled.
 */
using System;
using Base.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.Traveling.HillClimb.Windows
{
    public class HillClimbLevelTargetsView : MonoBehaviour
    {
        public event Action CloseClick
        {
            add { _signalCloseClick.Add(value); }
            remove { _signalCloseClick.Remove(value); }
        }
    
        [SerializeField]
        private TextOverride title;
        [SerializeField]
        private Transform targetsContainer;
        [SerializeField]
        private Transform livesContainer;
        [SerializeField]
        private ButtonBehaviour closeButton;
    
        private TextOverride _livesValue;

        private readonly OneListener _signalCloseClick = new OneListener();
    
        public void SetTitle(string text)
        {
            title.text = text;
        }
    
        public void SetLivesText(string text)
        {
            _livesValue.text = text;
        }
    
        public void AddToPanel(GameObject element)
        {
            // Passing worldPositionStays false keeps the element's local layout values, and moving
            // it to last place keeps items in the order they were added.
            element.transform.SetParent(targetsContainer, false);
            element.transform.SetAsLastSibling();
        }

        public void AddLivesIcon(GameObject element)
        {
            element.transform.SetParent(livesContainer, false);
            element.transform.SetAsLastSibling();
            // Caches the first TextOverride in the icon's hierarchy, and later lives text is
            // written there.
            _livesValue = element.GetComponentInChildren<TextOverride>();
        }

        private void OnEnable()
        {
            UIUtils.AddClickListener(closeButton, _signalCloseClick);
        }

        private void OnDisable()
        {
            UIUtils.RemoveClickListener(closeButton, _signalCloseClick);
        }
    }
}

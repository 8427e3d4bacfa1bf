/*
 * Hosts the out-of-moves popup's head and body subviews, which arrive later through SetHead and
 * SetBody. It funnels their clicks into two signals that the mediator subscribes to. A close click
 * on either head type raises the same close signal, and the body's click raises the buy signal.
 * Text setters forward only to subviews already assigned, so calls made before loading do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Traveling.HillClimb.Windows;

namespace DorbeRo.UI.Windows
{
    public class NoMoreMovesWindowView : BaseLevelWindowView
    {
        private NoMoreMovesBodyView _body;
        private LevelTargetsView _head;
        private HillClimbLevelTargetsView _headHC;

        /// <summary>
        /// OneListener holds the handlers behind CloseClickedSignal, and both SetHead overloads
        /// feed it.
        /// </summary>
        private readonly OneListener _closeClickedSignal = new OneListener();
        public event Action CloseClickedSignal
        {
            add { _closeClickedSignal.Add(value); }
            remove { _closeClickedSignal.Remove(value); }
        }

        private readonly OneListener _buyClickedSignal = new OneListener();
        public event Action BuyClickedSignal
        {
            add { _buyClickedSignal.Add(value); }
            remove { _buyClickedSignal.Remove(value); }
        }

        public void SetBody(NoMoreMovesBodyView body)
        {
            _body = body;
            _body.ClickedSignal += _buyClickedSignal.Invoke;
        }
        
        public void SetLivesText(string text,bool isUnlim)
        {
            // Unity's bool check on the component skips a head that is missing or destroyed. Only
            // the regular head receives the unlimited-lives flag.
            if (_head)
            { 
                _head.SetLivesText(text,isUnlim);
            }
            if(_headHC)
            {
                _headHC.SetLivesText(text);
            }
        }

        public void SetCloseButtonActive(bool isActive)
        {
            // Only the regular head has a close button toggle; the hill-climb head is left as it
            // is.
            if (_head) 
            { 
                _head.SetCloseButtonActive(isActive);
            }
            
        }

        public Transform GetCharacterContainer()
        {
            // Unlike the setters, this has no null check, so callers need SetBody to have run
            // first.
            return _body.CharacterContainer;
        }

        public void SetBodyText(string text)
        {
            if (_body)
            {
                _body.SetBodyText(text);
            }
        }

        public void SetMovesText(string text)
        {
            if (_body)
            {
                _body.SetMovesText(text);
            }
        }

        public void SetButtonTExt(string text)
        {
            if (_body)
            {
                _body.SetButtonText(text);
            }
        }

        public void SetPriceText(string text)
        {
            if (_body)
            {
                _body.SetPriceText(text);
            }
        }
        
        public void SetHead(LevelTargetsView head)
        {
            _head = head;
            
            _head.CloseClickedSignal += _closeClickedSignal.Invoke;
        }
        
        public void SetHead(HillClimbLevelTargetsView head)
        {
            _headHC = head;
            _headHC.CloseClick += _closeClickedSignal.Invoke;
        }
    }
}

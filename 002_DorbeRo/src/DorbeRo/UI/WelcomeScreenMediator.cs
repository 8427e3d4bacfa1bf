/*
 * Drives the animated loading label on the welcome screen. Mediate binds the view, resets the tick
 * counter, subscribes to the timer and draws once. Each tick then redraws the localized text with
 * one to three trailing dots. UnMediate unsubscribes and destroys the view component.
 */
using Managers;
using UnityEngine;
using DorbeRo.Managers;

namespace DorbeRo.UI
{
    public class WelcomeScreenMediator : MVC.Mediator.IMediator
    {
        [Injection.Inject] private ITBLocalizationManager _localizationManager;
        [Injection.Inject] private ITimer _timer;

        private int _ticks;
        private WelcomeScreenView _view;

        public void Mediate(object view)
        {
            _view = (WelcomeScreenView)view;
            
            _timer.TICK += OnTick;
            _ticks = 0;
            
            UpdateView();
        }

        public void UnMediate()
        {
            _timer.TICK -= OnTick;
            Object.Destroy(_view);

        }

        private void UpdateView()
        {
            LoadingText(_localizationManager.Localize("Loading", LocalesCategory.Default), _ticks);
        }
        
        private void LoadingText(string loadingText, int ticks)
        {
            // If the localization returns null or empty, the view keeps whatever it showed before.
            if (string.IsNullOrEmpty(loadingText)) return;

            string dots = string.Empty;
            // The dot count cycles every 15 ticks. Ticks 0–14 give 1 dot, 15–29 give 2, 30–44 give
            // 3, and tick 45 gives 1 again. The last pass of the loop leaves the full dot string
            // on the view.
            int pointingNum = Mathf.FloorToInt((float)ticks / 15) % 3 + 1;
            for (int i = 0; i < pointingNum; i++)
            {
                dots += ".";
                _view.LoadingText = loadingText;
                _view.LoadingTextPoints = dots;
            }
        }

        private void OnTick()
        {
            _ticks++;
            UpdateView();
        }
    }
}

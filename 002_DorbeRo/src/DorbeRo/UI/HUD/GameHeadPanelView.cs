/*
 * Header HUD view during play. It holds the moves labels, target element views, character
 * container, stars progress and the match HUD reference, and offers setters for the moves texts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.UI.Windows;
using DorbeRo.MainGame.Match;
using Match2.Views;
using TMPro;

namespace DorbeRo.UI.HUD
{
    public class GameHeadPanelView : MonoBehaviour
    {


        [SerializeField] private TextOverride _movesText;
        [SerializeField] private TextOverride _movesCount;
        [SerializeField]
        private Transform targetsPanelInner;
        [SerializeField]
        private Transform targetsPanel;



        [SerializeField] private Transform _characterContainer;

        [SerializeField] private StarsProgressView _starsProgress;
        [SerializeField] private global::Match2.Views.ViewHud viewHud;

        /// <summary>
        /// Filled only by AddTargetElement within this class, in the order the elements are added.
        /// Callers get the live list through TargetElementViews.
        /// </summary>
        private List<TargetElementView> _targetElementViews = new List<TargetElementView>();

        public List<TargetElementView> TargetElementViews => _targetElementViews;


        public global::Match2.Views.ViewHud ViewHud => viewHud;
        public Transform TargetsPanel => targetsPanel;
        public Transform CharacterContainer => _characterContainer;
        public StarsProgressView StarsProgress => _starsProgress;


        public void SetMovesCount(string text)
        {
            _movesCount.text = text;
        }

        public void MovesText(string text)
        {
            _movesText.text = text;
        }

        /// <summary>
        /// Targets are parented under the inner transform, while the TargetsPanel property exposes
        /// the outer one. Each element is appended as the last child and recorded in the list.
        /// </summary>
        public void AddTargetElement(TargetElementView item)
        {
            item.transform.SetParent(targetsPanelInner, worldPositionStays: false);
            item.transform.SetAsLastSibling();
            TargetElementViews.Add(item);
        }
    }
}
